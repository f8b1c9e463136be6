/*
 * Serves NorvetixRecord queries guarded by the Norvetix.NorvetixRecord permission and adds a
 * create method on top of the read-only base.
 */
using System;
using System.Threading.Tasks;
using Zalvotia.Ics.Face.Norvetix.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Face.Norvetix.Records
{
    public class NorvetixRecordAppService :
        ReadOnlyAppService<NorvetixRecord, NorvetixRecordDto, Guid, PagedAndSortedResultRequestDto>,
        INorvetixRecordAppService
    {
        protected override string GetPolicyName { get; set; } = "Norvetix.NorvetixRecord";
        protected override string GetListPolicyName { get; set; } = "Norvetix.NorvetixRecord";

        private readonly INorvetixRecordRepository _repository;

        public NorvetixRecordAppService(INorvetixRecordRepository repository) : base(repository)
        {
            _repository = repository;
        }

        public virtual async Task<NorvetixRecordDto> CreateAsync(CreateUpdateNorvetixRecordDto input)
        {
            var norvetixRecord = ObjectMapper.Map<CreateUpdateNorvetixRecordDto, NorvetixRecord>(input);

            // Inserting the entity raises the entity-created local event.
            // NorvetixRecordLocalEventHandler uses that event to fill in the face image URL and
            // sync the record to its device's AsyncUrl.
            norvetixRecord = await _repository.InsertAsync(norvetixRecord);

            return await MapToGetOutputDtoAsync(norvetixRecord);
        }
    }
}
