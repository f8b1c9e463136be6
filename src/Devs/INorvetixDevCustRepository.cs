using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Face.Norvetix.Devs
{
    public interface INorvetixDevCustRepository : IRepository<NorvetixDevCust, Guid>
    {
        // null when the person is not linked to that device
        Task<NorvetixDevCust> GetAsync(string devSn, long custId);
    }
}
