/*
 * Declares the device app service as ABP CRUD keyed by string, listed with the stock paged input
 * and no filter.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.Face.Norvetix.Devs.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public interface INorvetixDevAppService : ICrudAppService<NorvetixDevDto, string,
        PagedAndSortedResultRequestDto, CreateNorvetixDevDto, UpdateNorvetixDevDto>
    {
    }
}
