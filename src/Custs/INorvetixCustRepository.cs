using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Face.Norvetix.Custs
{
    public interface INorvetixCustRepository : IRepository<NorvetixCust, long>
    {
        // null when no person has that AsyncId
        Task<NorvetixCust> GetByAsyncIdAsync(string asyncId);
    }
}
