/*
 * Declares the person app service as ABP CRUD over long keys; Program.cs maps its routes under
 * /api/app/norvetix-cust.
 */
using Volo.Abp.Application.Services;
using Zalvotia.Ics.Face.Norvetix.Custs.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Custs
{
    public interface INorvetixCustAppService : ICrudAppService<NorvetixCustDto, long,
        NorvetixCustPagedAndSortedResultRequestDto, CreateNorvetixCustDto, UpdateNorvetixCustDto>
    {
    }
}
