/*
 * Finds an attribute container definition by name or by full type name among the active
 * definitions in the shared configuration. A linear scan returns the first match in list order. A
 * miss returns ShAttributeContainerDefinition.Undefined, not null, and the attribute code checks
 * for that value.
 */
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.Attributes.Managers
{
    public class DefaultAttributeContainerManager : IAttributeContainerManager
    {
        /// <summary>
        /// Not stored: every access reads the active list from ShConfigurationManager.Instance
        /// again.
        /// </summary>
        public IList<ShAttributeContainerDefinition> Definitions => ConfigurationManagement.ShConfigurationManager.Instance.Attributes.Containers.Active;

        public ShAttributeContainerDefinition GetContainerByName(string name)
        {
            foreach (var currDefinition in Definitions)
            {
                // Plain string equality, so the match is ordinal and case-sensitive.
                if (currDefinition.Name == name)
                {
                    return currDefinition;
                }
            }

            return ShAttributeContainerDefinition.Undefined;
        }

        public ShAttributeContainerDefinition GetContainerByType(string type)
        {
            foreach (var currDefinition in Definitions)
            {
                if (currDefinition.FullTypeName == type)
                {
                    return currDefinition;
                }
            }

            return ShAttributeContainerDefinition.Undefined;
        }
    }
}
