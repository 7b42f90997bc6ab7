/*
 * Abstract base for service-layer collections that wrap a persistent entity collection of Y items,
 * held as T. Subclasses supply Load and LoadAsync, and they can call SetLoadParameters to copy a
 * descriptor's ordering and paging onto the wrapped collection.
 */
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Base
{
    public abstract class SlObjectCollection<T, Y> where T : PersistentEntityCollection<Y> where Y : PersistentEntity
    {
        private T targetProperty;
        public T TargetProperty { get { return targetProperty; } set { targetProperty = value; } }

        protected internal SlObjectCollection(T targetProperty)
        {
            this.targetProperty = targetProperty;
        }

        /// <summary>
        /// Overwrites all four order and paging settings; a null wrapped collection or a null
        /// descriptor throws NullReferenceException.
        /// </summary>
        protected void SetLoadParameters(SlObjectCollectionDescriptor descriptor)
        {
            this.targetProperty.OrderBy = descriptor.OrderBy;
            this.targetProperty.OrderDirection = descriptor.OrderDirection;
            this.targetProperty.PageNumber = descriptor.PageNumber;
            this.targetProperty.RowsPerPage = descriptor.RowsPerPage;
        }

        public abstract bool Load(SlObjectCollectionDescriptor descriptor);
        public abstract Task<bool> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken);
    }
}
