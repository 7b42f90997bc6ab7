/*
 * Exposes every container definition, plus two lookups that each return one definition, by name or
 * by type string.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Attributes.Interfaces
{
    public interface IAttributeContainerManager
    {
        IList<ShAttributeContainerDefinition> Definitions { get; }

        ShAttributeContainerDefinition GetContainerByName(string name);
        ShAttributeContainerDefinition GetContainerByType(string type);
    }
}
