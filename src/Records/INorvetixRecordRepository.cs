/*
 * Declares the record repository with only ABP's stock operations, keyed by Guid.
 */
using System;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.Face.Norvetix.Records
{
    public interface INorvetixRecordRepository : IRepository<NorvetixRecord, Guid>
    {
    }
}
