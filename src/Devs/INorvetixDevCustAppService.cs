/*
 * Declares the device-person link service: reads by Guid and paged lists, plus create and an
 * unpaged list of one device's links, served as POST and GET all-list?devSn=.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public interface INorvetixDevCustAppService : IReadOnlyAppService<NorvetixDevCustDto, Guid,
        NorvetixDevCustPagedAndSortedResultRequestDto>
    {
        Task<NorvetixDevCustDto> CreateAsync(CreateNorvetixDevCustDto input);
        Task<List<NorvetixDevCustDto>> GetAllListAsync(string devSn);
    }
}
