/*
 * Dispatches read, list, update, add and delete calls to persisters chosen by type from a table of
 * factory delegates that subclasses fill. The base constructor calls FillTypeToPersister, which
 * registers factories through AddPersisterFactory. Each public operation checks its arguments,
 * resolves an IObjectPersister for the persist type, and forwards the entity and context to it.
 * The overloads that take only an entity use the entity's runtime type as the persist type. A
 * PersistenceException is thrown when no usable persister exists for that type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Jalterex.Persistence;

namespace Jalterex.Persistence
{
    public abstract class PersistenceFacade : IPersistenceFacade    
    {
        private IDictionary<Type, CreatePersister> _typeToPersistFactory = new Dictionary<Type, CreatePersister>();

        /// <summary>
        /// Runs from the base constructor, before the derived constructor body, so overrides can
        /// rely on the dictionary but not on fields set in that body.
        /// </summary>
        protected abstract void FillTypeToPersister();


        protected IDictionary<Type, CreatePersister> TypeToPersistFactory
        {
            get { return _typeToPersistFactory; }
        }

        protected PersistenceFacade()
        {
            FillTypeToPersister();
        }

        /// <summary>
        /// Matches the exact Type key only, with no fallback to base types or interfaces, and
        /// invokes the factory on every call. It returns null for an unregistered type.
        /// </summary>
        protected IPersister FindPersister(Type type)
        {
            IPersister result = null;

            CreatePersister createMethod = null;
            TypeToPersistFactory.TryGetValue(type, out createMethod);
            if (createMethod != null)
            {
                result = createMethod();
            }
            return result;
        }

        /// <summary>
        /// Also returns null when the registered persister does not implement IObjectPersister, so
        /// callers cannot tell that case apart from a missing registration.
        /// </summary>
        protected IObjectPersister FindObjectPersister(Type type)
        {
            IObjectPersister result = null;

            IPersister persister = FindPersister(type);

            if (persister != null) result = persister as IObjectPersister;

            return result;
        }

        protected void AddPersisterFactory(Type t, CreatePersister factory)
        {
            // The indexer replaces any factory already registered for the same type instead of
            // throwing.
            TypeToPersistFactory[t] = factory;
        }

        public bool Read(Type persistType, object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (persistType == null) throw new ArgumentNullException("persistType");

            IObjectPersister op = FindObjectPersister(persistType);
            if (op == null) throw new PersistenceException(string.Format(CultureInfo.CurrentCulture, "Not found persister for {0}", persistType.FullName));

            // The persister's boolean result is passed through without interpretation.
            return op.Read(entity, context);
        }

        public bool Read(object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");

            // For an instance of a derived class, this looks up the derived type, not the declared
            // or base type.
            Type entityType = entity.GetType();

            return Read(entityType, entity, context);
        }

        public List<object> ReadList(Type entityType, Type persistType, object context)
        {
            if (entityType == null) throw new ArgumentNullException("entityType");
            if (persistType == null) throw new ArgumentNullException("persistType");

            IObjectPersister op = FindObjectPersister(persistType);
            if (op == null) throw new PersistenceException(string.Format(CultureInfo.CurrentCulture, "Not found persister for {0}", persistType.FullName));

            // The persister is chosen by persistType, while entityType is passed on to tell it
            // what kind of objects to produce.
            return op.ReadList(entityType, context);
        }

        public List<object> ReadList(Type entityType, object context)
        {
            // The same type serves both to choose the persister and as the element type.
            return ReadList(entityType, entityType, context);
        }

        public void Update(Type persistType, object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (persistType == null) throw new ArgumentNullException("persistType");

            IObjectPersister op = FindObjectPersister(persistType);
            if (op == null) throw new PersistenceException(string.Format(CultureInfo.CurrentCulture, "Not found persister for {0}", persistType.FullName));
            op.Update(entity, context);
        }

        public void Update(object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");

            Type entityType = entity.GetType();

            Update(entityType, entity, context);
        }

        public object Add(Type persistType, object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (persistType == null) throw new ArgumentNullException("persistType");

            IObjectPersister op = FindObjectPersister(persistType);
            if (op == null) throw new PersistenceException(string.Format(CultureInfo.CurrentCulture, "Not found persister for {0}", persistType.FullName));

            // The persister's return value is passed back unchanged.
            return op.Add(entity, context);
        }

        public object Add(object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");

            // The entity's runtime type selects the persister, as in the other entity-only
            // overloads.
            Type entityType = entity.GetType();

            return Add(entityType, entity, context);
        }

        public void Delete(Type persistType, object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            if (persistType == null) throw new ArgumentNullException("persistType");

            IObjectPersister op = FindObjectPersister(persistType);
            if (op == null) throw new PersistenceException(string.Format(CultureInfo.CurrentCulture, "Not found persister for {0}", persistType.FullName));
            op.Delete(entity, context);
        }

        public void Delete(object entity, object context)
        {
            if (entity == null) throw new ArgumentNullException("entity");

            // The runtime type decides which persister deletes, so the entity's class must have
            // been registered itself.
            Type entityType = entity.GetType();

            Delete(entityType, entity, context);
        }

    }
}
