using System;
using System.Collections.Generic;

namespace Jalterex.Persistence
{
	/// <summary>
	/// Creates the persister registered for a type in a <see cref="PersistenceFacade"/>.
	/// </summary>
	public delegate IPersister CreatePersister();

	/// <summary>
	/// Marks an object that stores entities of some type.
	/// </summary>
	public interface IPersister
	{
	}

	/// <summary>
	/// Reads, lists, adds, updates and deletes entities; context is whatever the caller's store needs.
	/// </summary>
	public interface IObjectPersister : IPersister
	{
		bool Read(object entity, object context);
		List<object> ReadList(Type entityType, object context);
		void Update(object entity, object context);
		object Add(object entity, object context);
		void Delete(object entity, object context);
	}

	public interface IPersistenceFacade
	{
		bool Read(Type persistType, object entity, object context);
		bool Read(object entity, object context);
		List<object> ReadList(Type entityType, Type persistType, object context);
		List<object> ReadList(Type entityType, object context);
		void Update(Type persistType, object entity, object context);
		void Update(object entity, object context);
		object Add(Type persistType, object entity, object context);
		object Add(object entity, object context);
		void Delete(Type persistType, object entity, object context);
		void Delete(object entity, object context);
	}
}
