/*
 * Checks that a numeric property is strictly less than another property on the same model, or
 * equal to it when AllowEquality is set. The check runs only when the form was posted through one
 * of the listed buttons. IsValid reads the posted "action" field from the current request and uses
 * ContainsButton to match it against ButtonNames; any other post passes. GetClientValidationRules
 * sends the button list and the compare property name under the client type "lessthanifclicked".
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    public class LessThanIfClickedAttribute : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_LessThan";
        /// <summary>
        /// Matched case-insensitively against the posted "action" value. If the attribute is built
        /// with no names this is an empty array, so the comparison never runs.
        /// </summary>
        public string[] ButtonNames { get; set; }
        public string ComparePropertyName { get; set; }
        public bool AllowEquality { get; set; }

        public LessThanIfClickedAttribute(string comparePropertyName, bool allowEquality, params string[] buttonNames)
        {
            AllowEquality = allowEquality;
            ComparePropertyName = comparePropertyName;
            ButtonNames = buttonNames;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A missing or empty "action" field, null ButtonNames or an unlisted button all skip
            // the comparison and return success.
            if (!String.IsNullOrEmpty(HttpContext.Current.Request.Form["action"]) && this.ButtonNames != null && ContainsButton(HttpContext.Current.Request.Form["action"]))
            {
                // An empty compare name is reported as a validation error before any reflection
                // lookup is tried.
                if (String.IsNullOrEmpty(ComparePropertyName))
                {
                    return new ValidationResult(
                            String.Format(CultureInfo.CurrentCulture, "Could not find a property named {0}.",
                                          ComparePropertyName));
                }

                // Get the compared property value
                var compareValue = validationContext.ObjectInstance.GetType()
    .GetProperty(ComparePropertyName)
    .GetValue(validationContext.ObjectInstance);

                // If either side is null, the comparison is skipped and the field passes.
                if (value != null && compareValue != null)
                {
                    decimal attemptedValue;
                    // Both sides are parsed from their ToString text under current culture rules,
                    // so a decimal, an int or a numeric string are all accepted.
                    if (!decimal.TryParse(value.ToString(), out attemptedValue))
                    {
                        return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", validationContext.MemberName));
                    }

                    decimal comparedValue;
                    if (!decimal.TryParse(compareValue.ToString(), out comparedValue))
                    {
                        return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", ComparePropertyName));
                    }

                    // Equal values pass only with AllowEquality; otherwise they fall through and
                    // fail along with greater values.
                    if (attemptedValue == comparedValue && AllowEquality)
                    {
                        return ValidationResult.Success;
                    }

                    // Example: 5 against 10 passes; 10 against 10 passes only with AllowEquality;
                    // 12 against 10 fails with the localized message.
                    if (attemptedValue >= comparedValue)
                    {
                        return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType.Name, validationContext.DisplayName)));
                    }
                }
            }
            return ValidationResult.Success;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
                                                                               ControllerContext context)
        {
            var rule = new ModelClientValidationRule
                    {
                        ErrorMessage =
                            StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                        ValidationType = "lessthanifclicked"
                    };

            // Buttons travel to the client as one comma-joined string, e.g. "save,submit"; a null
            // array sends an empty string.
            rule.ValidationParameters.Add("buttonnames", ButtonNames != null ? string.Join(",", ButtonNames) : string.Empty);
            rule.ValidationParameters.Add("comparepropertyname", ComparePropertyName);
            yield return rule;
        }

        public bool ContainsButton(string button)
        {
            // Case-insensitive membership test. ButtonNames must be non-null, which IsValid checks
            // before calling this.
            return ButtonNames.Where(name => String.Equals(name, button, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
        }

    }
}
