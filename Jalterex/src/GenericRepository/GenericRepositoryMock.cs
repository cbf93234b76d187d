/*
 * Keeps entities in an in-memory list as a repository with no database. Insert accepts duplicates,
 * Update moves the entity to the end of the list, and GetById is not implemented.
 */
using System;
using System.Collections.Generic;

namespace Jalterex.GenericRepository
{
	/// <typeparam name="TPrimaryKey">Means something like simple value -- string, int, double, etc</typeparam>
	public class GenericRepositoryMock<TEntity, TPrimaryKey> : IGenericRepository<TEntity, TPrimaryKey>
		where TEntity : class
	{
		private List<TEntity> list = new List<TEntity>();

		#region IRepository Members

		public virtual void Clear()
		{
			list.Clear();
		}

		public virtual void Insert(TEntity entity) { list.Add(entity); }

		public virtual void Update(TEntity entity)
		{
			if (entity == null)
				throw new ArgumentNullException("entity");

			// Remove drops the first equal item, so Update of an entity held twice leaves one copy
			// where it was and puts one at the end.
			Delete(entity);
			Insert(entity);
		}

		public virtual void Delete(TEntity entity) { list.Remove(entity); }

		public virtual TEntity GetById(TPrimaryKey pk) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns the list itself, so callers see later changes.
		/// </summary>
		public virtual IEnumerable<TEntity> GetAll() { return list; }
		#endregion
	}
}
