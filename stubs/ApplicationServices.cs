// Stand-in for the ABP package Volo.Abp.Ddd.Application (not served here): app services over a repository.
// The policy names are held, not checked: there is no sign-in server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService
    {
    }

    public interface IReadOnlyAppService<TDto, TKey, TGetListInput> : IApplicationService
    {
        Task<TDto> GetAsync(TKey id);
        Task<PagedResultDto<TDto>> GetListAsync(TGetListInput input);
    }

    public interface ICrudAppService<TDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        : IReadOnlyAppService<TDto, TKey, TGetListInput>
    {
        Task<TDto> CreateAsync(TCreateInput input);
        Task<TDto> UpdateAsync(TKey id, TUpdateInput input);
        Task DeleteAsync(TKey id);
    }

    public abstract class ApplicationService : IApplicationService, ITransientDependency
    {
        // Handed in by AbpDddApplicationModule when the service is created.
        public IServiceProvider ServiceProvider { get; set; }
        /// <summary>
        /// Here the value is held but never read; in ABP it selects the resource that the L
        /// localizer uses.
        /// </summary>
        protected Type LocalizationResource { get; set; }
        protected Type ObjectMapperContext { get; set; }
        /// <summary>
        /// ObjectMapperContext is ignored. ABP resolves IObjectMapper&lt;TContext&gt; when a
        /// context is set, while this stub always resolves plain IObjectMapper.
        /// </summary>
        protected IObjectMapper ObjectMapper => ServiceProvider.GetRequiredService<IObjectMapper>();
    }

    public abstract class ReadOnlyAppService<TEntity, TDto, TKey, TGetListInput> : ApplicationService,
        IReadOnlyAppService<TDto, TKey, TGetListInput>
        where TEntity : Entity<TKey>
        where TGetListInput : PagedAndSortedResultRequestDto
    {
        protected IRepository<TEntity, TKey> Repository { get; }
        protected virtual string GetPolicyName { get; set; }
        protected virtual string GetListPolicyName { get; set; }

        protected ReadOnlyAppService(IRepository<TEntity, TKey> repository)
        {
            Repository = repository;
        }

        public virtual async Task<TDto> GetAsync(TKey id)
        {
            return await MapToGetOutputDtoAsync(await Repository.GetAsync(id));
        }

        public virtual async Task<PagedResultDto<TDto>> GetListAsync(TGetListInput input)
        {
            var query = await CreateFilteredQueryAsync(input);
            var totalCount = query.Count();
            query = string.IsNullOrWhiteSpace(input.Sorting) ? query.OrderBy(e => e.Id) : query.OrderBy(input.Sorting);
            // MaxResultCount is used as given. ABP validates the input before the call and rejects
            // a count over its configured maximum, which this stub does not do.
            var entities = query.Skip(input.SkipCount).Take(input.MaxResultCount).ToList();
            return new PagedResultDto<TDto> { TotalCount = totalCount, Items = await MapToGetListOutputDtosAsync(entities) };
        }

        protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input)
        {
            return Task.FromResult<IQueryable<TEntity>>(Repository);
        }

        protected virtual Task<TDto> MapToGetOutputDtoAsync(TEntity entity)
        {
            return Task.FromResult(ObjectMapper.Map<TEntity, TDto>(entity));
        }

        protected virtual Task<TDto> MapToGetListOutputDtoAsync(TEntity entity)
        {
            return MapToGetOutputDtoAsync(entity);
        }

        protected virtual async Task<List<TDto>> MapToGetListOutputDtosAsync(List<TEntity> entities)
        {
            var dtos = new List<TDto>();
            foreach (var entity in entities)
            {
                dtos.Add(await MapToGetListOutputDtoAsync(entity));
            }
            return dtos;
        }
    }

    public abstract class CrudAppService<TEntity, TDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        : ReadOnlyAppService<TEntity, TDto, TKey, TGetListInput>,
        ICrudAppService<TDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        where TEntity : Entity<TKey>
        where TGetListInput : PagedAndSortedResultRequestDto
    {
        protected CrudAppService(IRepository<TEntity, TKey> repository) : base(repository)
        {
        }

        public virtual async Task<TDto> CreateAsync(TCreateInput input)
        {
            var entity = ObjectMapper.Map<TCreateInput, TEntity>(input);
            return await MapToGetOutputDtoAsync(await Repository.InsertAsync(entity));
        }

        public virtual async Task<TDto> UpdateAsync(TKey id, TUpdateInput input)
        {
            var entity = await Repository.GetAsync(id);
            ObjectMapper.Map(input, entity);
            return await MapToGetOutputDtoAsync(await Repository.UpdateAsync(entity));
        }

        public virtual Task DeleteAsync(TKey id)
        {
            return Repository.DeleteAsync(id);
        }
    }
}

namespace Volo.Abp.Application
{
    using Volo.Abp.Application.Services;
    using Volo.Abp.Modularity;

    public class AbpDddApplicationModule : AbpModule
    {
        // ABP hands an app service its services by property injection; here each registration of one
        // is swapped for a factory that creates it and hands it the service provider.
        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            for (var i = 0; i < services.Count; i++)
            {
                var type = services[i].IsKeyedService ? null : services[i].ImplementationType;
                if (type != null && typeof(ApplicationService).IsAssignableFrom(type))
                {
                    services[i] = ServiceDescriptor.Describe(services[i].ServiceType, provider =>
                    {
                        var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                        service.ServiceProvider = provider;
                        return service;
                    }, services[i].Lifetime);
                }
            }
        }
    }
}
