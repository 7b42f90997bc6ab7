/*
 * Marks a property as an export column whose caption is the localized string found in the "Model"
 * group under the key given to the constructor.
 */
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class CustomFieldSelectorExportColumnAttribute : System.Attribute
    {
        private string localization;

        public string LocalizedValue
        {
            // The lookup runs on every read of the property, so the current localization is used
            // each time.
            get { return StaticProxy.Local.GetString("Model", localization); }
        }
        
        public CustomFieldSelectorExportColumnAttribute(string localization)
        {
            this.localization = localization;
        }
    }
}
