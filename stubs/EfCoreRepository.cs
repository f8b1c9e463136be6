// Stand-in for the ABP package Volo.Abp.EntityFrameworkCore (not served here): a repository on EF Core that saves
// on each write (ABP's unit of work is not rebuilt) and publishes EntityCreatedEventData after an insert is saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus.Local;

namespace Volo.Abp.EntityFrameworkCore
{
    public class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>, ITransientDependency
        where TDbContext : DbContext
        where TEntity : Entity<TKey>
    {
        private readonly LocalEventBus _localEventBus;

        public EfCoreRepository(TDbContext dbContext, LocalEventBus localEventBus)
        {
            DbContext = dbContext;
            _localEventBus = localEventBus;
        }

        protected TDbContext DbContext { get; }
        protected DbSet<TEntity> DbSet => DbContext.Set<TEntity>();

        public Type ElementType => ((IQueryable)DbSet).ElementType;
        public Expression Expression => ((IQueryable)DbSet).Expression;
        public IQueryProvider Provider => ((IQueryable)DbSet).Provider;
        public IEnumerator<TEntity> GetEnumerator() => ((IEnumerable<TEntity>)DbSet).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate)
        {
            // Takes the first match. ABP's FindAsync uses SingleOrDefault and throws when more
            // than one entity matches.
            return DbSet.FirstOrDefaultAsync(predicate);
        }

        public async Task<TEntity> GetAsync(TKey id)
        {
            return await DbSet.FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);
        }

        public async Task<TEntity> InsertAsync(TEntity entity)
        {
            DbSet.Add(entity);
            await DbContext.SaveChangesAsync();
            await _localEventBus.PublishAsync(new EntityCreatedEventData<TEntity>(entity));
            return entity;
        }

        public async Task<TEntity> UpdateAsync(TEntity entity)
        {
            DbSet.Update(entity);
            await DbContext.SaveChangesAsync();
            return entity;
        }

        public async Task DeleteAsync(TKey id)
        {
            var entity = await DbSet.FindAsync(id);
            if (entity != null)
            {
                DbSet.Remove(entity);
                await DbContext.SaveChangesAsync();
            }
        }
    }
}
