/*
 * Describes an object with an integer id that owns a set of attributes described by a container
 * definition.
 */
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.Attributes.Interfaces
{
    public interface IAttributeContainer
    {
        int Id { get; }
        ShAttributeContainerDefinition ContainerDefinition { get; }
        ShAttributeCollection Attributes { get; }

        void LoadAttributes(bool loadValues = false);
    }
}
