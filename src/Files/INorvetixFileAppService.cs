/*
 * Declares the file app service as ABP CRUD over long keys, with one DTO for both create and
 * update.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zalvotia.Ics.Face.Norvetix.Files.Dtos;

namespace Zalvotia.Ics.Face.Norvetix.Files
{
    public interface INorvetixFileAppService : ICrudAppService<NorvetixFileDto, long,
        PagedAndSortedResultRequestDto, CreateUpdateNorvetixFileDto, CreateUpdateNorvetixFileDto>
    {
    }
}
