/*
 * Configures AutoMapper conversions between the Norvetix device, device-customer, file, customer
 * and record entities and their DTOs. Read maps turn each entity into its DTO by matching member
 * names. Create maps build a new entity from a create DTO and fill server-side values: a device
 * takes its Id from DevSn and CreateTime from the local clock, and a device-customer link starts
 * as NorvetixDevCustEnum.UnUpdate with both timestamps set to now. Update maps copy the
 * destination's current value back onto itself for fields the client must not change, such as
 * counters, versions, heartbeat and creation time. Those fields survive only when the DTO is
 * mapped onto an already loaded entity with Map(source, destination); mapping into a new instance
 * leaves them at their defaults.
 */
using System;
using AutoMapper;
using Zalvotia.Ics.Face.Norvetix.Devs;
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;
using Zalvotia.Ics.Face.Norvetix.Enums;
using Zalvotia.Ics.Face.Norvetix.Files;
using Zalvotia.Ics.Face.Norvetix.Files.Dtos;
using Zalvotia.Ics.Face.Norvetix.Records;
using Zalvotia.Ics.Face.Norvetix.Records.Dtos;
using Zalvotia.Ics.Face.Norvetix.Custs;
using Zalvotia.Ics.Face.Norvetix.Custs.Dtos;

namespace Zalvotia.Ics.Face.Norvetix
{
    /// <summary>
    /// Registers the mappings between the Norvetix stored records and their transfer objects. Create
    /// maps validate against the source members (MemberList.Source), so every new source property
    /// needs a destination member or a DoNotValidate entry, or configuration validation fails.
    /// </summary>
    public class NorvetixApplicationAutoMapperProfile : Profile
    {
        /// <summary>
        /// MapFrom lambdas run on each Map call, so DateTime.Now is read at mapping time; for
        /// example, a CreateNorvetixDevDto with DevSn "A1" yields a device whose Id is "A1" and
        /// whose CreateTime is that moment. The Ignore entries on device creation leave fields like
        /// Status, counters and LastHeartBeatTime at their type defaults for later code to set. The
        /// NorvetixCust read map ignores FaceImageUrl, so the DTO's URL must be filled after
        /// mapping. The DoNotValidate entries only exempt source members such as FileData,
        /// ImageUrl, FaceImageUrl, AsyncId and Status from the source-member check.
        /// </summary>
        public NorvetixApplicationAutoMapperProfile()
        {
            #region XzCamera
            // 设备管理
            #region NorvetixDev
            // 数据库表 -> 资源数据
            this.CreateMap<NorvetixDev, NorvetixDevDto>();

            // 创建数据信息 Dto->表数据
            this.CreateMap<CreateNorvetixDevDto, NorvetixDev>(MemberList.Source)
                .ForMember(dest => dest.Id,
                    options => options.MapFrom((src, dest) => src.DevSn)) // 必要参数
                .ForMember(dest => dest.CompanyId, options => options.Ignore())
                .ForMember(dest => dest.Status, options => options.Ignore())
                .ForMember(dest => dest.App_ver, options => options.Ignore())
                .ForMember(dest => dest.CustVer, options => options.Ignore())
                .ForMember(dest => dest.CustCount, options => options.Ignore())
                .ForMember(dest => dest.FaceCount, options => options.Ignore())
                .ForMember(dest => dest.CardCount, options => options.Ignore())
                .ForMember(dest => dest.CustPlanVer, options => options.Ignore())
                .ForMember(dest => dest.AcePlanVer, options => options.Ignore())
                .ForMember(dest => dest.ParamVer, options => options.Ignore())
                .ForMember(dest => dest.Back1, options => options.Ignore())
                .ForMember(dest => dest.Back2, options => options.Ignore())
                .ForMember(dest => dest.LastHeartBeatTime, options => options.Ignore())
                .ForMember(dest => dest.CreateTime,
                    options => options.MapFrom((src, dest) => DateTime.Now));

            // 更新数据信息 Dto->表数据
            this.CreateMap<UpdateNorvetixDevDto, NorvetixDev>(MemberList.Source)
                .ForMember(dest => dest.CompanyId,
                    options => options.MapFrom((src, dest) => dest.CompanyId))
                .ForMember(dest => dest.Status,
                    options => options.MapFrom((src, dest) => dest.Status))
                .ForMember(dest => dest.App_ver,
                    options => options.MapFrom((src, dest) => dest.App_ver))
                .ForMember(dest => dest.CustVer,
                    options => options.MapFrom((src, dest) => dest.CustVer))
                .ForMember(dest => dest.CustCount,
                    options => options.MapFrom((src, dest) => dest.CustCount))
                .ForMember(dest => dest.FaceCount,
                    options => options.MapFrom((src, dest) => dest.FaceCount))
                .ForMember(dest => dest.CardCount,
                    options => options.MapFrom((src, dest) => dest.CardCount))
                .ForMember(dest => dest.CustPlanVer,
                    options => options.MapFrom((src, dest) => dest.CustPlanVer))
                .ForMember(dest => dest.AcePlanVer,
                    options => options.MapFrom((src, dest) => dest.AcePlanVer))
                .ForMember(dest => dest.ParamVer,
                    options => options.MapFrom((src, dest) => dest.ParamVer))
                .ForMember(dest => dest.Back1,
                    options => options.MapFrom((src, dest) => dest.Back1))
                .ForMember(dest => dest.Back2,
                    options => options.MapFrom((src, dest) => dest.Back2))
                .ForMember(dest => dest.LastHeartBeatTime,
                    options => options.MapFrom((src, dest) => dest.LastHeartBeatTime))
                .ForMember(dest => dest.CreateTime,
                    options => options.MapFrom((src, dest) => dest.CreateTime));

            #endregion NorvetixDev

            #region NorvetixDevCust
            // 数据库表 -> 资源数据
            this.CreateMap<NorvetixDevCust, NorvetixDevCustDto>();

            // 创建数据信息 Dto->表数据
            this.CreateMap<CreateNorvetixDevCustDto, NorvetixDevCust>(MemberList.Source)
                .ForMember(dest => dest.CreateTime,
                    options => options.MapFrom((src, dest) => DateTime.Now))
                .ForMember(dest => dest.LastUpdateTime,
                    options => options.MapFrom((src, dest) => DateTime.Now))
                .ForMember(dest => dest.Status,
                    options => options.MapFrom((src, dest) => NorvetixDevCustEnum.UnUpdate))
                .ForMember(dest => dest.CustName, options => options.Ignore())
                .ForMember(dest => dest.FaceId, options => options.Ignore())
                .ForMember(dest => dest.CustSex, options => options.Ignore())
                .ForMember(dest => dest.Ver, options => options.Ignore())
                .ForMember(dest => dest.CardNo, options => options.Ignore())
                .ForSourceMember(src => src.AsyncId, f => f.DoNotValidate())
                .ForSourceMember(src => src.Status, f => f.DoNotValidate());
            #endregion NorvetixDevCust
            #endregion

            #region XzCam Files
            // 数据库表 -> 资源数据
            this.CreateMap<NorvetixFile, NorvetixFileDto>();

            // 创建数据信息 Dto->表数据
            this.CreateMap<CreateUpdateNorvetixFileDto, NorvetixFile>(MemberList.Source)
                .ForSourceMember(src => src.FileData, f => f.DoNotValidate())
                .ForSourceMember(src => src.ImageUrl, f => f.DoNotValidate());
            #endregion XzCam Files
            #region XzCam Custs
            // 数据库表 -> 资源数据
            this.CreateMap<NorvetixCust, NorvetixCustDto>()
                .ForMember(dest => dest.FaceImageUrl, options => options.Ignore());

            // 创建数据信息 Dto->表数据
            this.CreateMap<CreateNorvetixCustDto, NorvetixCust>(MemberList.Source)
                .ForSourceMember(src => src.FaceImageUrl, f => f.DoNotValidate());

            // 更新数据信息 Dto->表数据
            this.CreateMap<UpdateNorvetixCustDto, NorvetixCust>(MemberList.Source)
                .ForMember(dest => dest.Ver,
                    options => options.MapFrom((src, dest) => dest.Ver))
                .ForMember(dest => dest.AsyncId,
                    options => options.MapFrom((src, dest) => dest.AsyncId))
                .ForSourceMember(src => src.FaceImageUrl, f => f.DoNotValidate());

            #endregion XzCam Custs

            #region XzCam Records
            // 数据库表 -> 资源数据
            this.CreateMap<NorvetixRecord, NorvetixRecordDto>();

            // 创建数据信息 Dto->表数据
            this.CreateMap<CreateUpdateNorvetixRecordDto, NorvetixRecord>(MemberList.Source);
            #endregion XzCam Records
        }
    }
}
