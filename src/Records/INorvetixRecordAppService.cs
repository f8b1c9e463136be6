/*
 * Declares the record service as read-only by Guid plus a create method; Program.cs maps no update
 * or delete route for records.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.Face.Norvetix.Records.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Records
{
    public interface INorvetixRecordAppService : IReadOnlyAppService<NorvetixRecordDto, Guid, PagedAndSortedResultRequestDto>
    {
        Task<NorvetixRecordDto> CreateAsync(CreateUpdateNorvetixRecordDto input);
    }
}
