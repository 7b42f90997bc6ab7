/*
 * Holds one ShAttribute for each attribute definition that applies to a container, built from the
 * cached definitions for the container's type and optional subtype. Load, Save and Update walk the
 * attributes in list order and pass the call on to each one. The collection keeps the container it
 * was built for. A null or Undefined container leaves the collection empty.
 */
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Cache;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.BusinessLayer.Attributes.NonDb
{
    public class ShAttributeCollection : NonDbEntityCollection<ShAttribute>
    {
        #region Attributes

        private IAttributeContainer container;

        #endregion

        #region Constructors

        public ShAttributeCollection()
        {

        }

        /// <summary>
        /// A subType narrows the definitions and becomes part of their cache key; null uses the key
        /// without one.
        /// </summary>
        public ShAttributeCollection(IAttributeContainer container, int? subType = null)
            : this()
        {
            this.container = container;

            // The container is stored before this check, so Container returns the argument even
            // when no attributes are created.
            if (container == null ||
                container.ContainerDefinition == ConfigurationManagement.Data.ShAttributeContainerDefinition.Undefined)
            {
                return;
            }

            // The definitions come straight from the cache and are not loaded here; Load does that
            // for each attribute.
            foreach (var definition in AttributeCacheManager.GetAllAttributeDefinitionsByContainerDefinition(container.ContainerDefinition, subType))
            {
                Add(new ShAttribute(container, definition));
            }
        }

        #endregion

        #region Public Properties

        public IAttributeContainer Container
        {
            get { return container; }
        }

        #endregion

        #region Public Methods

        #region Database

        public void Load()
        {
            Load(false);
        }

        /// <summary>
        /// Each attribute's Load result is ignored, so one failure does not stop the others;
        /// nothing happens at all when there is no container.
        /// </summary>
        public void Load(bool loadValues)
        {
            if (container == null)
            {
                return;
            }

            foreach (var attribute in this)
            {
                attribute.Load(loadValues);
            }
        }

        /// <summary>
        /// Stops at the first failing attribute and returns false; attributes before it have
        /// already been saved.
        /// </summary>
        public bool Save()
        {
            foreach (ShAttribute attribute in this)
            {
                if (!attribute.Save())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each attribute runs its own Update, and the first failure returns false, leaving later
        /// attributes untouched.
        /// </summary>
        public bool Update()
        {
            foreach (ShAttribute attribute in this)
            {
                if (!attribute.Update())
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #endregion

        #region Other Methods

        public ShAttribute GetAttribute(string attributeName)
        {
            if (Items == null)
            {
                return null;
            }

            // Matches on Name, which comes from each attribute's definition, with a case-sensitive
            // comparison; the first match wins, and it returns null when none matches.
            return Items.FirstOrDefault(x => x.Name == attributeName);
        }

        #endregion
    }
}
