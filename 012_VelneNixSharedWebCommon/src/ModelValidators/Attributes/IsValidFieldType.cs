/*
 * Checks, on the server and through a client rule, that a string property can be read as the kind
 * of value named by another property of the same model. IsValid reads the dependent property by
 * reflection and, when its text is "Integer", "Decimal", "DateTime" or "Hyperlink", tries to parse
 * the value accordingly. If parsing fails, the value of the property named by type is put into a
 * localized message. GetClientValidationRules sends both property names to the browser under the
 * "isvalidfieldtype" rule.
 */
using VelneNix.Shared.BusinessLayer;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    [AttributeUsage(validOn: AttributeTargets.Property, AllowMultiple = false)]
    public class IsValidFieldType : ValidationAttribute, IClientValidatable
    {
        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Name of a second property on the model; its value is only read to fill the error message
        /// once parsing has failed.
        /// </summary>
        private readonly string type;
        /// <summary>
        /// Name of the property whose value selects which format the validated string must match.
        /// </summary>
        private string dependentProperty;

        /// <summary>
        /// Static, so the lookup runs once for the class; it is a format string that is filled with
        /// the container type name and property name to build a resource key for the client
        /// message.
        /// </summary>
        private static string ERROR_MESSAGE_FORMAT = StaticProxy.Local.GetString("Model", "AttributeViewModel_Value_WrongType_Regex");

        public IsValidFieldType(string dependantProperty, string type)
        {
            this.type = type;
            this.dependentProperty = dependantProperty;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Only string values are checked; null or any non-string value returns null, which the
            // validation framework treats as success.
            if (value != null && value.GetType() == typeof(string))
            {
                // With no dependent property configured there is nothing to choose a format from,
                // so the value passes.
                if (string.IsNullOrEmpty(dependentProperty)) return null;

                var property = validationContext.ObjectType.GetProperty(dependentProperty);

                if (property == null)
                    return new ValidationResult(string.Format("unknown property {0}", dependentProperty));
                // The dependent value is matched through ToString against four exact,
                // case-sensitive names; a null value or any other name falls through to success.
                var dependentValueObj = property.GetValue(validationContext.ObjectInstance, null);
                if (dependentValueObj != null && dependentValueObj.ToString() == "Integer" && value != null && (string)value != string.Empty)
                {
                    int selectedValue;
                    if (!int.TryParse(((string)value), out selectedValue))
                    {
                        // The variable is reused here to read the property named by type, so the
                        // message shows that value instead of the format name.
                        property = validationContext.ObjectType.GetProperty(type);
                        if (property == null)
                            return new ValidationResult(string.Format("unknown property {0}", type));
                        dependentValueObj = property.GetValue(validationContext.ObjectInstance, null);

                        return new ValidationResult(string.Format(StaticProxy.Local.GetString("Model", "AttributeViewModel_Value_NumberGreaterThenMax_Regex"), dependentValueObj.ToString()));
                    }
                }
                // dependentValueObj is only reassigned inside failing branches that return at
                // once, so at most one of the four format checks can match.
                if (dependentValueObj != null && dependentValueObj.ToString() == "Decimal" && value != null && (string)value != string.Empty)
                {
                    decimal selectedValue;
                    if (!decimal.TryParse(((string)value), out selectedValue))
                    {
                        property = validationContext.ObjectType.GetProperty(type);
                        if (property == null)
                            return new ValidationResult(string.Format("unknown property {0}", type));
                        dependentValueObj = property.GetValue(validationContext.ObjectInstance, null);

                        return new ValidationResult(string.Format(StaticProxy.Local.GetString("Model", "AttributeViewModel_Value_DecimalFormat_Regex"), dependentValueObj.ToString()));
                    }
                }
                if (dependentValueObj != null && dependentValueObj.ToString() == "DateTime" && value != null && (string)value != string.Empty)
                {
                    DateTime selectedValue;
                    // DateTime.TryParse without a culture argument parses with the current
                    // culture, so the accepted date forms follow the request's culture settings.
                    if (!DateTime.TryParse(((string)value), out selectedValue))
                    {
                        property = validationContext.ObjectType.GetProperty(type);
                        if (property == null)
                            return new ValidationResult(string.Format("unknown property {0}", type));
                        dependentValueObj = property.GetValue(validationContext.ObjectInstance, null);

                        return new ValidationResult(string.Format(StaticProxy.Local.GetString("Model", "AttributeViewModel_Value_DateFieldValidation_Regex"), dependentValueObj.ToString()));
                    }
                }
                if (dependentValueObj != null && dependentValueObj.ToString() == "Hyperlink" && value != null && (string)value != string.Empty)
                {
                    Uri uriResult = null;

                    // Trailing slashes are trimmed before parsing, and both relative and absolute
                    // forms are accepted.
                    if (!Uri.TryCreate(((string)value).TrimEnd('/'), UriKind.RelativeOrAbsolute, out uriResult))
                    {
                        property = validationContext.ObjectType.GetProperty(type);
                        if (property == null)
                            return new ValidationResult(string.Format("unknown property {0}", type));
                        dependentValueObj = property.GetValue(validationContext.ObjectInstance, null);

                        return new ValidationResult(string.Format(StaticProxy.Local.GetString("Model", "AttributeViewModel_Value_URIValidation_Regex"), dependentValueObj.ToString()));
                    }
                }
            }

            return null;
        }

        public System.Collections.Generic.IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // The filled format string is passed back to GetString as a key, so the client message
            // comes from a second resource lookup.
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", String.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "isvalidfieldtype",
            };

            // Both property names travel as rule parameters so client script can find the same two
            // fields.
            rule.ValidationParameters["dependentproperty"] = this.dependentProperty;
            rule.ValidationParameters["type"] = this.type;

            yield return rule;
        }
    }
}
