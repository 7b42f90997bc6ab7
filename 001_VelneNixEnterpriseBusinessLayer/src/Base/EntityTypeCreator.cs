using System;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.WebCommon.Helpers;

namespace VelneNix.Enterprise.BusinessLayer.Base
{
    /// <summary>
    /// This class helps to create an instance of an entity type (based on PersistentEntity instance) for
    /// the concrete business object.
    /// </summary>
    public static class EntityTypeCreator
    {
        /// <summary>
        /// This method creates an instance of an entity type (based on PersistentEntity instance) for
        /// the concrete business object.
        /// </summary>
        /// <param name="id">The business object id.</param>
        /// <param name="entityType">The type of entity.</param>
        /// <returns>The entity instance itself.</returns>
        public static PersistentEntity GetEntityInstance(int id, EntityType entityType)
        {
            // The type name is read from the RelatedType attribute on the enum member. Members
            // without one, such as Account, have no type to create.
            string typeName = EnumHelper.GetEnumRelatedType(typeof(EntityType), entityType);
            // The type must have a public constructor taking a single int id. Type.GetType only
            // resolves a name without an assembly part if the type is in this assembly or
            // mscorlib.
            PersistentEntity entity =
                Activator.CreateInstance(Type.GetType(typeName), new object[] { id }) as PersistentEntity;
            return entity;
        }
        public static PersistentEntity GetEntityInstance(Guid id, EntityType entityType)
        {
            string typeName = EnumHelper.GetEnumRelatedType(typeof(EntityType), entityType);
            // A parameterless instance is built first only to test whether the type supports Guid
            // identity. The type therefore needs a parameterless constructor as well.
            PersistentEntity entity =
                Activator.CreateInstance(Type.GetType(typeName)) as PersistentEntity;
            
            // Types without Guid identity come back as a blank instance that ignores the id.
            if(entity is IGuidIdentifiable)
                entity = Activator.CreateInstance(Type.GetType(typeName), new object[] { id }) as PersistentEntity;

            return entity;
        }
        public static PersistentEntity GetEntityInstance(Guid id, EntityType entityType, Guid companyId)
        {
            string typeName = EnumHelper.GetEnumRelatedType(typeof(EntityType), entityType);
            PersistentEntity entity =
                Activator.CreateInstance(Type.GetType(typeName)) as PersistentEntity;

            // The Guid overload is also given the company id, so the type needs a (Guid, Guid)
            // constructor.
            if (entity is IGuidIdentifiable)
                entity = Activator.CreateInstance(Type.GetType(typeName), new object[] { id, companyId }) as PersistentEntity;

            return entity;
        }
    }
}
