/*
 * Implements IAttributeManager by handing back the cache provider, formatting manager and
 * container manager passed to its constructor. AttributeCacheManager, for example, gets its
 * CacheProvider through StaticProxy.AttributeManager.
 */
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Formatting.Interfaces;
using IAttributeContainerManager = VelneNix.Shared.BusinessLayer.Attributes.Interfaces.IAttributeContainerManager;
using IAttributeManager = VelneNix.Shared.BusinessLayer.Attributes.Interfaces.IAttributeManager;

namespace VelneNix.Shared.BusinessLayer.Attributes.Managers
{
    public class DefaultAttributeManager : IAttributeManager
    {
        private ICacheProvider cacheProvider;
        private IFormattingManager formattingManager;
        private IAttributeContainerManager containerManager;

        /// <summary>
        /// Leaves all three services null, and there are no setters, so this instance returns null
        /// from every property.
        /// </summary>
        public DefaultAttributeManager()
        {
        }

        /// <summary>
        /// The services are kept as given, with no null checks and no copies.
        /// </summary>
        public DefaultAttributeManager(
            ICacheProvider cacheProvider,
            IFormattingManager formattingManager,
            IAttributeContainerManager containerManager)
        {
            this.cacheProvider = cacheProvider;
            this.formattingManager = formattingManager;
            this.containerManager = containerManager;
        }

        public ICacheProvider CacheProvider
        {
            get { return cacheProvider; }
        }

        public IFormattingManager FormattingManager
        {
            get { return formattingManager; }
        }

        public IAttributeContainerManager ContainerManager
        {
            get { return containerManager; }
        }
    }
}
