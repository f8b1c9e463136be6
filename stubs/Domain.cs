// Stand-in for the ABP package Volo.Abp.Ddd.Domain (not served here): entities, repositories and entity events.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public virtual TKey Id { get; protected set; }
    }

    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(Type entityType, object id)
            : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
        {
        }
    }
}

namespace Volo.Abp.Domain.Entities.Events
{
    /// <summary>
    /// In ABP this type derives from EntityChangedEventData&lt;TEntity&gt;; here it has no base
    /// type.
    /// </summary>
    public class EntityCreatedEventData<TEntity>
    {
        public EntityCreatedEventData(TEntity entity)
        {
            Entity = entity;
        }

        public TEntity Entity { get; }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    using Volo.Abp.Domain.Entities;

    public interface IRepository<TEntity, TKey> : IQueryable<TEntity> where TEntity : Entity<TKey>
    {
        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate);

        // Throws EntityNotFoundException when there is no entity of that id.
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity> InsertAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task DeleteAsync(TKey id);
    }
}
