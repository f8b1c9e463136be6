/*
 * Implements the Norvetix repositories on EF Core. Each class inherits lookup, insert, update and
 * delete from EfCoreRepository over NorvetixDbContext and adds at most one query of its own; the
 * file and record repositories add none. Each also takes the local event bus, which the base class
 * uses to publish a created event after each insert.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.EventBus.Local;
using Zalvotia.Ics.Face.Norvetix.Custs;
using Zalvotia.Ics.Face.Norvetix.Devs;
using Zalvotia.Ics.Face.Norvetix.Files;
using Zalvotia.Ics.Face.Norvetix.Records;

namespace Zalvotia.Ics.Face.Norvetix.EntityFrameworkCore
{
    public class NorvetixCustRepository : EfCoreRepository<NorvetixDbContext, NorvetixCust, long>, INorvetixCustRepository
    {
        public NorvetixCustRepository(NorvetixDbContext dbContext, LocalEventBus localEventBus) : base(dbContext, localEventBus)
        {
        }

        /// <summary>
        /// FindAsync gives the first person whose AsyncId matches, or null. A null asyncId matches
        /// rows whose AsyncId is null, since EF Core treats a null parameter in == as IS NULL.
        /// </summary>
        public Task<NorvetixCust> GetByAsyncIdAsync(string asyncId) => FindAsync(x => x.AsyncId == asyncId);
    }

    public class NorvetixDevRepository : EfCoreRepository<NorvetixDbContext, NorvetixDev, string>, INorvetixDevRepository
    {
        public NorvetixDevRepository(NorvetixDbContext dbContext, LocalEventBus localEventBus) : base(dbContext, localEventBus)
        {
        }

        /// <summary>
        /// Filters on the DevSn property with a query, not by key through GetAsync, so a missing
        /// device gives null rather than an EntityNotFoundException.
        /// </summary>
        public Task<NorvetixDev> GetByDevSnAsync(string devSn) => FindAsync(x => x.DevSn == devSn);
    }

    public class NorvetixDevCustRepository : EfCoreRepository<NorvetixDbContext, NorvetixDevCust, Guid>, INorvetixDevCustRepository
    {
        public NorvetixDevCustRepository(NorvetixDbContext dbContext, LocalEventBus localEventBus) : base(dbContext, localEventBus)
        {
        }

        /// <summary>
        /// A link is found only when both DevSn and CustId match; if several match, the first one
        /// is returned.
        /// </summary>
        public Task<NorvetixDevCust> GetAsync(string devSn, long custId) =>
            FindAsync(x => x.DevSn == devSn && x.CustId == custId);
    }

    public class NorvetixFileRepository : EfCoreRepository<NorvetixDbContext, NorvetixFile, long>, INorvetixFileRepository
    {
        public NorvetixFileRepository(NorvetixDbContext dbContext, LocalEventBus localEventBus) : base(dbContext, localEventBus)
        {
        }
    }

    public class NorvetixRecordRepository : EfCoreRepository<NorvetixDbContext, NorvetixRecord, Guid>, INorvetixRecordRepository
    {
        public NorvetixRecordRepository(NorvetixDbContext dbContext, LocalEventBus localEventBus) : base(dbContext, localEventBus)
        {
        }
    }
}
