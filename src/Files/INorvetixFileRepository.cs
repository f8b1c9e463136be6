/*
 * Declares the file repository with only ABP's stock operations, keyed by long.
 */
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Face.Norvetix.Files
{
    public interface INorvetixFileRepository : IRepository<NorvetixFile, long>
    {
    }
}
