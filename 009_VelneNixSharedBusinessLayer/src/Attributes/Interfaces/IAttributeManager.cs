/*
 * Groups the services that attribute code draws on: container definitions, a cache and value
 * formatting.
 */
using VelneNix.Shared.BusinessLayer.Cache.Interfaces;
using VelneNix.Shared.BusinessLayer.Formatting.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Attributes.Interfaces
{
    public interface IAttributeManager
    {
        IAttributeContainerManager ContainerManager { get; }

        ICacheProvider CacheProvider { get; }

        IFormattingManager FormattingManager { get; }
    }
}
