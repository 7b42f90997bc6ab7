/*
 * Requires a numeric property to be greater than another numeric property of the same model, but
 * only when the form was submitted by one of the listed buttons. IsValid checks the "action" form
 * field against ButtonNames, reads the compare property by reflection, parses both values as
 * decimals and compares them. A null on either side counts as success. GetClientValidationRules
 * sends the button list and the compare property name under the "greaterthanifclicked" type, with
 * a message from the "Model" section keyed by type and property name.
 */
using VelneNix.Shared.BusinessLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    public class GreaterThanIfClickedAttribute : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_GreaterThanIfClicked";

        #region [  Properties  ]

        public string[] ButtonNames { get; set; }

        public string ComparePropertyName { get; set; }

        public bool AllowEquality { get; set; }

        #endregion

        #region [  Constructors  ]
        /// <summary>
        /// allowEquality comes before the params array, so all the button names follow it in the
        /// attribute's argument list.
        /// </summary>
        public GreaterThanIfClickedAttribute(string comparePropertyName, bool allowEquality ,params string[] buttonNames)
        {
            AllowEquality = allowEquality;
            ComparePropertyName = comparePropertyName;
            ButtonNames = buttonNames;
        }
        #endregion

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!string.IsNullOrEmpty(HttpContext.Current.Request.Form["action"]) && ButtonNames != null &&
               ContainsButton(HttpContext.Current.Request.Form["action"]))
            {
                // A null or empty compare name fails before any reflection lookup is made.
                if (string.IsNullOrEmpty(ComparePropertyName))
                {
                    return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                              "Could not find a property named {0}.", ComparePropertyName));
                }

                object comparePropertyValue = validationContext.ObjectInstance.GetType().GetProperty(ComparePropertyName).GetValue(validationContext.ObjectInstance);

                decimal valueToTest;
                decimal compareValue;

                // An empty field on either side is left to other rules.
                if (value == null || comparePropertyValue == null)
                    return ValidationResult.Success;

                // Both values are parsed from their text form, so mixed types can be compared. For
                // example, a value of 10 against a compare value of 10.00 is equal and passes only
                // when AllowEquality is true, while 9 fails.
                if (!decimal.TryParse(value.ToString(), out valueToTest))
                {
                    return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                              "{0} is not a numeric value.", validationContext.MemberName));
                }

                if (!decimal.TryParse(comparePropertyValue.ToString(), out compareValue))
                {
                    return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                              "{0} is not a numeric value.", ComparePropertyName));
                }

                if (valueToTest == compareValue && AllowEquality)
                {
                    return ValidationResult.Success;
                }

                else if (valueToTest <= compareValue)
                {
                    return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType
                        .Name, validationContext.DisplayName)));
                }
            }

           // Any other button, or no action field at all, skips the rule.
           return ValidationResult.Success;
        }


        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "greaterthanifclicked"
            };

            rule.ValidationParameters.Add("buttonnames", ButtonNames != null ? string.Join(",", ButtonNames) : string.Empty);
            rule.ValidationParameters.Add("comparepropertyname", ComparePropertyName);

            yield return rule;
        }

        /// <summary>
        /// Matches with invariant culture and ignores case. ButtonNames must be non-null, which
        /// IsValid checks before calling this.
        /// </summary>
        public bool ContainsButton(string button)
        {
            return ButtonNames.Where(name => string.Equals(name, button, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
        }
    }
}
