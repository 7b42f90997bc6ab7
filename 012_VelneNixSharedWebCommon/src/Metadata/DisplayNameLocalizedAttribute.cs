/*
 * Supplies a display name looked up per model property instead of a fixed string. MVC calls
 * OnMetadataCreated first, which records the container and property names used to build the lookup
 * key.
 */
using VelneNix.Shared.BusinessLayer;
using System.Web.Mvc;
using System.ComponentModel;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Shared.WebCommon.Metadata
{
    public class DisplayNameLocalizedAttribute : DisplayNameAttribute, IMetadataAware
    {
        private string containerName;
        private string propertyName;

        public override string DisplayName
        {
            get
            {
                // For a property Email on a class Customer, the key is Customer_Email_DisplayName.
                return Local.GetString("Model", string.Format("{0}_{1}_DisplayName", containerName, propertyName));
            }
        }

        public void OnMetadataCreated(ModelMetadata metadata)
        {
            containerName = metadata.ContainerType.Name;
            propertyName = metadata.PropertyName;
        }
    }
}
