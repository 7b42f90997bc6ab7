/*
 * Returns the attribute definitions or list values for a container definition, reading them
 * through the attribute manager's cache provider so that each key resolves to one shared cached
 * collection. Each method builds a string key from the container and passes GetWithSet a cache
 * function that loads the collection when the key is missing. An Undefined container returns a new
 * empty collection without touching the cache.
 */
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Cache.Functions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.Attributes.Cache
{
    public class AttributeCacheManager
    {
        public static ShAttributeDefinitionCollection GetAllAttributeDefinitionsByContainerDefinition(ShAttributeContainerDefinition containerDefinition, int? subType)
        {
            if (containerDefinition == ShAttributeContainerDefinition.Undefined)
            {
                return new ShAttributeDefinitionCollection();
            }

            var key = "PcAttributeDefinitionCollection_GetAllByContainerDefinition_" + containerDefinition.Name;

            // The subtype is appended with no separator: container "Order" with subType 3 gives
            // key "PcAttributeDefinitionCollection_GetAllByContainerDefinition_Order3", and a null
            // subType leaves the key ending in "Order".
            if (subType != null)
            {
                key += subType;
            }

            // The same container name and subType that shape the key also go to the load function,
            // so a cache miss loads the collection that the key names.
            var entityCollection = StaticProxy.AttributeManager.CacheProvider.GetWithSet(key, new CachePersistentEntityCollectionFunction<ShAttributeDefinitionCollection>(true, 1, containerDefinition.Name, subType));

            return entityCollection;
        }

        public static ShAttributeListValueCollection GetAllAttributeListValueByContainer(ShAttributeContainerDefinition containerDefinition)
        {
            if (containerDefinition == ShAttributeContainerDefinition.Undefined)
            {
                return new ShAttributeListValueCollection();
            }

            var key = "PcAttributeListValueCollection_GetAllByContainerDefinition_" + containerDefinition;

            var entityCollection = StaticProxy.AttributeManager.CacheProvider.GetWithSet(key, new CachePersistentEntityCollectionFunction<ShAttributeListValueCollection>(1, containerDefinition.Name));

            return entityCollection;
        }
    }
}
