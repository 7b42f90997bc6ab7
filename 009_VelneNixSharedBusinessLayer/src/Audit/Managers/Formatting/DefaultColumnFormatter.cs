/*
 * Renders one audited column as text. The column name comes from the "Model" resource file. The
 * value is formatted by its special format (time zone, language) or by its type (date, decimal,
 * enum), and anything else uses ToString. ToFormattedString joins name and values through a
 * template, which is filled in with a localized default the first time it is needed.
 */
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using System;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using System.Linq;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers.Formatting
{
    public class DefaultColumnFormatter : IColumnFormatter
    {
        private const string LOCAL_RESOURCES_FILE = "Model";

        private const string ADMIN_RESOURCES_FILE = "Admin";

        /// <summary>
        /// Template for a changed column, filled with {0} the column name, {1} the new value and
        /// {2} the old value.
        /// </summary>
        public string ColumnTemplate { get; private set; }

        public string CreatedColumnTemplate { get; private set; }

        /// <summary>
        /// Text returned for a null value. The parameterless constructor leaves it null, and
        /// ValueToString then sets it to an empty string.
        /// </summary>
        public string NullString { get; private set; }
        
        public DefaultColumnFormatter()
        {
        }

        /// <summary>
        /// Only ColumnTemplate and NullString are set here. CreatedColumnTemplate stays null until
        /// ToFormattedString gives it its default, and a null columnTemplate gets the default in
        /// the same way.
        /// </summary>
        public DefaultColumnFormatter(string columnTemplate, string nullString)
        {
            if (nullString == null)
            {
                nullString = "";
            }

            this.ColumnTemplate = columnTemplate;
            this.NullString = nullString;
        }
        
        public string NameToString(string className, string columnName)
        {
            // Resource key is class and column joined by an underscore: class "Order" with column
            // "amount" looks up "Order_amount".
            return StaticProxy.Local.GetString(
                LOCAL_RESOURCES_FILE,
                string.Format("{0}_{1}", className, columnName));
        }

        public string ValueToString(object value, AuditableFieldAttribute.SpecialFormat format)
        {
            if (NullString == null)
            {
                NullString = "";
            }

            if (value == null)
            {
                return NullString;
            }

            
            if (format == AuditableFieldAttribute.SpecialFormat.TimeZoneFullName)
            {
                // The value's text must match a system time zone Id. An unknown Id gives an empty
                // string, not the raw value.
                TimeZoneInfo timeZone = TimeZoneInfo.GetSystemTimeZones()
                        .Where(t => t.Id == value.ToString())
                        .FirstOrDefault();

                if (timeZone != null)
                {
                    return timeZone.DisplayName;
                }

                return string.Empty;
            }

            if (format == AuditableFieldAttribute.SpecialFormat.UserRegionalSettings) 
            {
                // The value must be a boxed int, because it is cast to int. When supported
                // languages are configured, only they are searched, and a code that is not among
                // them gives an empty string.
                if ((ShConfigurationManager.Instance.Application.SupportedLanguages != null) &&
                    (ShConfigurationManager.Instance.Application.SupportedLanguages.Count > 0))
                {
                    // search only in the supported regions for the application
                    ShSupportedLanguage supportedLanguage = ShConfigurationManager.Instance.Application.SupportedLanguages
                        .Where(l => l.Code == (int)value)
                        .FirstOrDefault();

                    if (supportedLanguage != null)
                    {
                        return supportedLanguage.Name;
                    }

                    return string.Empty;
                }


                // With no supported languages configured, every .NET culture is searched by LCID.
                System.Globalization.CultureInfo[] cInfo = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);
                System.Globalization.CultureInfo info = cInfo.Where(l => l.LCID == (int)value).FirstOrDefault();
                
                if(info != null)
                {
                    return info.DisplayName;
                }
                
                return string.Empty;
            }

            if (value.GetType() == typeof(DateTime))
            {
                // The format is put inside the placeholder: a configured "yyyy-MM-dd" gives
                // "{0:yyyy-MM-dd}". The check is for an exact DateTime type, not a subtype.
                return String.Format("{0:" + ShConfigurationManager.Instance.Formatting.DotNetDateFormat + "}", (DateTime)value);
            }

            if (value.GetType() == typeof(decimal))
            {
                return String.Format("{0:" + ShConfigurationManager.Instance.Formatting.DecimalFormat + "}", (decimal)value);
            }

            if (value is Enum)
            {
                // Key is declaring type, enum type and member name: an enum Status nested in Order
                // with value Open gives "Order_Status_Open". A top-level enum gives
                // "_Status_Open".
                string key = string.Format("{0}_{1}_{2}", value.GetType().DeclaringType != null ? value.GetType().DeclaringType.Name : string.Empty, value.GetType().Name, value);

                return StaticProxy.Local.GetString(
                    LOCAL_RESOURCES_FILE,
                    key);
            }

            return value.ToString();
        }

        public string ToFormattedString(object value, object oldValue, string className, string columnName, bool isObjectNowCreated, AuditableFieldAttribute.SpecialFormat format)
        {
            // Defaults the formats to a default message
            if (CreatedColumnTemplate == null)
            {
                CreatedColumnTemplate = "{0} = [{1}]";
            }
            if (ColumnTemplate == null)
            {
                // The default puts the old value ({2}) first and then the new value ({1}), with
                // the localized "changed to" text between them.
                ColumnTemplate = "{0} = [{2}] " + StaticProxy.Local.GetString(ADMIN_RESOURCES_FILE, "AuditTrail_ChangedTo_Text") + " [{1}]";
            }

            // A newly created entity has no old value, so only the name and the new value are
            // shown.
            if (isObjectNowCreated)
            {
                return String.Format(CreatedColumnTemplate, NameToString(className, columnName), ValueToString(value, format));
            }
            else
            {
                return String.Format(ColumnTemplate, NameToString(className, columnName), ValueToString(value, format), ValueToString(oldValue, format));
            }
        }
    }
}
