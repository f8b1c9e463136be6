using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public interface INorvetixDevRepository : IRepository<NorvetixDev, string>
    {
        // null when no device has that DevSn
        Task<NorvetixDev> GetByDevSnAsync(string devSn);
    }
}
