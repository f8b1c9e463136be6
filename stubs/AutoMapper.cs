// Stand-in for the ABP packages Volo.Abp.ObjectMapping and Volo.Abp.AutoMapper (not served here): one AutoMapper
// configuration from the profiles of the added assemblies, validated when asked.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<(Assembly Assembly, bool Validate)> Maps { get; } = new();

        public void AddMaps<TModule>(bool validate = false)
        {
            Maps.Add((typeof(TModule).Assembly, validate));
        }
    }

    public class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly IMapper _mapper;

        public AutoMapperObjectMapper(AbpAutoMapperOptions options)
        {
            var configuration = new MapperConfiguration(c => c.AddMaps(options.Maps.Select(m => m.Assembly)));
            // Once any assembly asks for validation, the whole configuration is validated. ABP
            // checks only the profiles of assemblies added with validate: true.
            if (options.Maps.Any(m => m.Validate))
            {
                configuration.AssertConfigurationIsValid();
            }
            _mapper = configuration.CreateMapper();
        }

        public TDestination Map<TSource, TDestination>(TSource source) => _mapper.Map<TSource, TDestination>(source);

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) =>
            _mapper.Map(source, destination);
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddSingleton<IObjectMapper>(provider =>
                new AutoMapperObjectMapper(provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value));
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        // Builds the maps at start, so a broken map stops the start.
        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            context.ServiceProvider.GetRequiredService<IObjectMapper>();
        }
    }
}
