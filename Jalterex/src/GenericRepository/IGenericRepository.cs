using System.Collections.Generic;

namespace Jalterex.GenericRepository
{
    /// <summary>
    /// Base interface for basic database operations
    /// </summary>
    public interface IGenericRepository<TEntity, TPrimaryKey>
        where TEntity : class
    {
        /// <summary>
        /// Add insert command in current unit of work
        /// </summary>
        void Insert(TEntity entity);

        /// <summary>
        /// Add update command in current unit of work
        /// </summary>
        void Update(TEntity entity);

        /// <summary>
        /// Add delete command in current unit of work
        /// </summary>
        void Delete(TEntity entity);

        /// <summary>
        /// Select database entity
        /// </summary>
        TEntity GetById(TPrimaryKey pk);

        /// <summary>
        /// Select all database entities
        /// </summary>
        IEnumerable<TEntity> GetAll();
    }
}
