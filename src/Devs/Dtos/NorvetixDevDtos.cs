/*
 * Declares the data shapes for devices and for links between a device and a person. Device reads
 * return every stored device field keyed by string; create takes DevSn and AsyncUrl, update only
 * AsyncUrl. The link DTOs are keyed by Guid and have a create input but no update input, which
 * matches the create-and-read service INorvetixDevCustAppService.
 */
using System;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Face.Norvetix.Enums;

namespace Zalvotia.Ics.Face.Norvetix.Devs.Dtos
{
    public class NorvetixDevDto : EntityDto<string>
    {
        public string DevSn { get; set; }
        public string AsyncUrl { get; set; }
        public long CompanyId { get; set; }
        public int Status { get; set; }
        public int CustVer { get; set; }
        public int CustCount { get; set; }
        public int FaceCount { get; set; }
        public int CardCount { get; set; }
        public int CustPlanVer { get; set; }
        public int AcePlanVer { get; set; }
        public int ParamVer { get; set; }
        public string App_ver { get; set; }
        public string Back1 { get; set; }
        public string Back2 { get; set; }
        public DateTime? LastHeartBeatTime { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// AsyncUrl is the only device field a PUT can change; the counts, versions, status and times
    /// appear in no device input.
    /// </summary>
    public class UpdateNorvetixDevDto
    {
        public string AsyncUrl { get; set; }
    }

    // Derives from the update DTO: NorvetixDevAppService.CreateAsync passes it to UpdateAsync.
    public class CreateNorvetixDevDto : UpdateNorvetixDevDto
    {
        public string DevSn { get; set; }
    }

    public class NorvetixDevCustDto : EntityDto<Guid>
    {
        public string DevSn { get; set; }
        public long CustId { get; set; }
        public string CustName { get; set; }
        public long FaceId { get; set; }
        public int CustSex { get; set; }
        public string CardNo { get; set; }
        public NorvetixDevCustEnum Status { get; set; }
        public int Ver { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class CreateNorvetixDevCustDto
    {
        public string DevSn { get; set; }
        public long CustId { get; set; }
        public string AsyncId { get; set; }
        public NorvetixDevCustEnum Status { get; set; }
    }

    public class NorvetixDevCustPagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// FromQuery in Program.cs fills this from the DevSn query parameter, as in GET
        /// /api/app/norvetix-dev-cust?DevSn=A1&amp;SkipCount=0.
        /// </summary>
        public string DevSn { get; set; }
    }
}
