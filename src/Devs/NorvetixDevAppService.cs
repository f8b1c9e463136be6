/*
 * Device records are handled by the framework's generic create, read, update and delete service,
 * keyed by a string id. Create is turned into an upsert on the device serial number.
 */
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public class NorvetixDevAppService : CrudAppService<NorvetixDev, NorvetixDevDto, string, PagedAndSortedResultRequestDto, CreateNorvetixDevDto, UpdateNorvetixDevDto>, INorvetixDevAppService
    {
        private readonly INorvetixDevRepository _repository;

        public NorvetixDevAppService(INorvetixDevRepository repository) : base(repository)
        {
            _repository = repository;
        }

        public override async Task<NorvetixDevDto> CreateAsync(CreateNorvetixDevDto input)
        {
            // A device whose serial already exists is updated in place under its existing id, so
            // repeated creates with one serial never insert duplicates.
            var existing = await _repository.FindAsync(x => x.DevSn == input.DevSn);
            if (existing == null)
            {
                return await base.CreateAsync(input);
            }
            else
            {
                return await base.UpdateAsync(existing.Id, input);
            }
        }
    }
}
