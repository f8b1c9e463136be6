/*
 * Declares the application module's dependencies and registers AutoMapper as its object mapper.
 * The module's mapping profiles are loaded with validation, so incomplete mappings fail at
 * startup.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Face.Norvetix;

[DependsOn(
    typeof(NorvetixDomainModule),
    typeof(NorvetixApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule))]
public class NorvetixApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<NorvetixApplicationModule>();
        Configure<AbpAutoMapperOptions>(options => { options.AddMaps<NorvetixApplicationModule>(validate: true); });
    }
}
