/*
 * Validates a numeric property against two others on the same model: the first compare value minus
 * this value must exceed the second. The check runs only when the post came through a listed
 * button. Names arrive as comma-separated strings and are split once in the constructor. IsValid
 * reads the posted "action" field, resolves both compare properties by reflection, parses all
 * three values as decimals and compares them. GetClientValidationRules builds one rule whose
 * client type name includes the compare property names.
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
    /// <summary>
    /// Checks that Compare0 minus this value is more than Compare1, or equal to it with
    /// AllowEquality, e.g. 100 - 30 = 70 passes against 60 and fails against 80.
    /// </summary>
    public class LessThanReminderAttribute : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_LessThanReminderAttribute";
        public string[] ButtonNames { get; set; }
        /// <summary>
        /// Filled by the constructor. At least two entries are required, and only the first two are
        /// read.
        /// </summary>
        public string[] ComparePropertyNames { get; set; }
        public bool AllowEquality { get; set; }

        public LessThanReminderAttribute(string comparePropertyNames, bool allowEquality, string buttonNames)
        {
            AllowEquality = allowEquality;
            // Split does not trim, so "Total, Used" yields " Used", which matches no property. A
            // null argument throws here when Split is called on it.
            ComparePropertyNames = comparePropertyNames.Split(',');
            ButtonNames = buttonNames.Split(',');
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Starts as success and is returned unchanged on every passing path.
            ValidationResult validationResult = ValidationResult.Success;

            // As in the button-gated check, a missing "action" value or an unlisted button skips
            // validation entirely.
            if (!String.IsNullOrEmpty(HttpContext.Current.Request.Form["action"]) && this.ButtonNames != null && ContainsButton(HttpContext.Current.Request.Form["action"]))
            {
                if (ComparePropertyNames == null)
                {
                    return new ValidationResult(
                            String.Format(CultureInfo.CurrentCulture, "Could not find a properties {0}.",
                                          ComparePropertyNames != null ? string.Join("", ComparePropertyNames) : string.Empty));
                }

                // A single name such as "Total" splits to one entry and is reported here, before
                // the code indexes the second element.
                if (ComparePropertyNames.Count() < 2)
                {
                    return new ValidationResult(
                            string.Format(CultureInfo.CurrentCulture, "Validation requires two properties {0}.",
                                          ComparePropertyNames != null? String.Join("", ComparePropertyNames) : string.Empty));
                }

                // Get the compared property value
                var compareValue0 = validationContext.ObjectInstance.GetType()
    .GetProperty(ComparePropertyNames[0])
    .GetValue(validationContext.ObjectInstance);

                var compareValue1 = validationContext.ObjectInstance.GetType()
    .GetProperty(ComparePropertyNames[1])
    .GetValue(validationContext.ObjectInstance);

                // Any null among the three values skips the comparison and passes.
                if (value != null && compareValue0 != null && compareValue1 != null)
                {
                    decimal attemptedValue;
                    if (!decimal.TryParse(value.ToString(), out attemptedValue))
                    {
                        return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", ComparePropertyNames != null ? string.Join("", ComparePropertyNames) : string.Empty));
                    }

                    decimal comparedValue0;
                    if (!decimal.TryParse(compareValue0.ToString(), out comparedValue0))
                    {
                        return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", ComparePropertyNames[0]));
                    }

                    decimal comparedValue1;
                    if (!decimal.TryParse(compareValue1.ToString(), out comparedValue1))
                    {
                        return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", ComparePropertyNames[1]));
                    }

                    // An exact match passes only with AllowEquality; without it the next check
                    // fails it along with a smaller difference.
                    if (comparedValue0 - attemptedValue == comparedValue1 && AllowEquality)
                    {
                        return validationResult;
                    }

                    // Equality example: 100 - 30 = 70 against 70 passes only with AllowEquality;
                    // without it the difference must be strictly greater.
                    if (comparedValue0 - attemptedValue <= comparedValue1)
                    {
                        // The message key joins the compare names with no separator, e.g.
                        // "Loan_TotalUsed_LessThanReminderAttribute", rather than using this
                        // property's own name.
                        return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType.Name, ComparePropertyNames != null ? string.Join("", ComparePropertyNames) : string.Empty)));
                    }
                }
            }

            return validationResult;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
                                                                               ControllerContext context)
        {
            var list = new List<ModelClientValidationRule>();

            // The client type appends the lowercased joined names, e.g.
            // "lessthanremindertotalused", so each compare pair gets its own type name. MVC
            // rejects two rules with the same type on one field.
            var rule = new ModelClientValidationRule
            {
                ErrorMessage =
                    StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, ComparePropertyNames != null ? string.Join("", ComparePropertyNames) : string.Empty)),
                ValidationType = "lessthanreminder" + (ComparePropertyNames != null ? string.Join("", ComparePropertyNames).ToLower() : string.Empty)
            };

            rule.ValidationParameters.Add("buttonnames", ButtonNames != null ? string.Join(",", ButtonNames) : string.Empty);
            // Unlike the type name, this parameter keeps the comma separator, e.g. "Total,Used".
            rule.ValidationParameters.Add("comparepropertyname", ComparePropertyNames != null ? String.Join(",", ComparePropertyNames) : string.Empty);
            list.Add(rule);

            return list.ToList();
        }

        public bool ContainsButton(string button)
        {
            // Case-insensitive membership test. ButtonNames must be non-null, which IsValid checks
            // before calling this.
            return ButtonNames.Where(name => String.Equals(name, button, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
        }

    }
}
