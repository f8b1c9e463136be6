/*
 * Maps the five Norvetix entities to tables through EF Core. NorvetixHostModule registers it on
 * SQLite and creates the schema at start. The repositories reach each table through
 * DbContext.Set<TEntity>(), which needs the entity to be in this model.
 */
using Microsoft.EntityFrameworkCore;
using Zalvotia.Ics.Face.Norvetix.Custs;
using Zalvotia.Ics.Face.Norvetix.Devs;
using Zalvotia.Ics.Face.Norvetix.Files;
using Zalvotia.Ics.Face.Norvetix.Records;

namespace Zalvotia.Ics.Face.Norvetix.EntityFrameworkCore
{
    public class NorvetixDbContext : DbContext
    {
        public NorvetixDbContext(DbContextOptions<NorvetixDbContext> options) : base(options)
        {
        }

        public DbSet<NorvetixCust> NorvetixCusts { get; set; }
        public DbSet<NorvetixDev> NorvetixDevs { get; set; }
        public DbSet<NorvetixDevCust> NorvetixDevCusts { get; set; }
        public DbSet<NorvetixFile> NorvetixFiles { get; set; }
        public DbSet<NorvetixRecord> NorvetixRecords { get; set; }
    }
}
