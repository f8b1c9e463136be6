/*
 * Sets up the root ABP module. It pulls in NorvetixApplicationModule and registers
 * NorvetixDbContext on SQLite, using the connection string named Default from configuration. At
 * start it creates the database if it is missing.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using Zalvotia.Ics.Face.Norvetix.EntityFrameworkCore;

namespace Zalvotia.Ics.Face.Norvetix;

[DependsOn(typeof(NorvetixApplicationModule))]
public class NorvetixHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddDbContext<NorvetixDbContext>((provider, options) =>
            options.UseSqlite(provider.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        // EnsureCreated leaves the schema of an existing database untouched.
        context.ServiceProvider.GetRequiredService<NorvetixDbContext>().Database.EnsureCreated();
    }
}
