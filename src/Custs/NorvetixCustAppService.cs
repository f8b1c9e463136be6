/*
 * Creates customer records through the ABP CRUD base, acting as an upsert. A non-empty
 * FaceImageUrl is first saved as a file record whose id becomes FaceId. A non-empty AsyncId is
 * then looked up, and a matching customer is updated instead of a second one being inserted.
 * Without an AsyncId, each call inserts.
 */
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using System;
using System.Linq.Expressions;
using Zalvotia.Ics.Face.Norvetix.Files;
using Zalvotia.Ics.Face.Norvetix.Files.Dtos;
using Zalvotia.Ics.Face.Norvetix.Custs.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Custs
{
    public class NorvetixCustAppService : CrudAppService<NorvetixCust, NorvetixCustDto, long, NorvetixCustPagedAndSortedResultRequestDto, CreateNorvetixCustDto, UpdateNorvetixCustDto>, INorvetixCustAppService
    {
        private readonly INorvetixCustRepository _repository;
        private readonly INorvetixFileAppService _norvetixFileAppService;

        /// <summary>
        /// Reading one customer and listing customers both check the same permission name.
        /// </summary>
        protected override string GetPolicyName { get; set; } = "Norvetix.NorvetixCust";
        protected override string GetListPolicyName { get; set; } = "Norvetix.NorvetixCust";

        public NorvetixCustAppService(INorvetixCustRepository repository, INorvetixFileAppService norvetixFileAppService) : base(repository)
        {
            _repository = repository;
            _norvetixFileAppService = norvetixFileAppService;
        }

        public async override Task<NorvetixCustDto> CreateAsync(CreateNorvetixCustDto input)
        {
            if (!string.IsNullOrEmpty(input.FaceImageUrl))
            {
                // The file is saved before the customer so that its id can be written into input.
                var fileDto = await _norvetixFileAppService.CreateAsync(new CreateUpdateNorvetixFileDto()
                {
                    CreateTime = DateTime.Now,
                    FileName = "NET",
                    ImageUrl = input.FaceImageUrl
                });

                input.FaceId = fileDto.Id;
            }

            if (!string.IsNullOrEmpty(input.AsyncId))
            {
                // AsyncId acts as an external key here: an existing match turns this create into
                // an update.
                var entity = await _repository.FindAsync(x => x.AsyncId == input.AsyncId);

                if (entity == null)
                {
                     return await base.CreateAsync(input);

                }
                else
                {
                    // A FaceId below 1 means no new image came in, so the stored face reference is
                    // kept rather than overwritten.
                    if (input.FaceId < 1)
                    {
                        input.FaceId = entity.FaceId;
                    }
                    return await base.UpdateAsync(entity.Id,input);
                }
            }

            return await base.CreateAsync(input);
        }

    }
}
