/*
 * Requires a numeric property to be greater than each of several other numeric properties of the
 * model, but only when the form was submitted by one of the listed buttons. Both lists arrive as
 * comma-separated strings and are split in the constructor. IsValid walks the compare properties
 * in order and stops at the first one the value does not exceed. GetClientValidationRules emits
 * one client rule per compare property, and each rule has its own type name.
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
    public class GreaterThanPropertiesIfClickedAttribute : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_GreaterThanPropertiesIfClickedAttribute";

        #region [  Properties  ]

        public string[] ButtonNames { get; set; }

        public string[] ComparePropertyNames { get; set; }

        public bool AllowEquality { get; set; }

        #endregion

        #region [  Constructors  ]
        public GreaterThanPropertiesIfClickedAttribute(string comparePropertyNames, bool allowEquality ,string buttonNames)
        {
            AllowEquality = allowEquality;
            // Parts are not trimmed, so "Min,Max" names two properties, while "Min, Max" names
            // "Min" and " Max".
            ComparePropertyNames = comparePropertyNames.Split(new char[] { ',' });
            ButtonNames = buttonNames.Split(new char[] { ',' });
        }
        #endregion

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var returnValue = ValidationResult.Success;

            if (!string.IsNullOrEmpty(HttpContext.Current.Request.Form["action"]) && ButtonNames != null &&
               ContainsButton(HttpContext.Current.Request.Form["action"]))
            {
                if (ComparePropertyNames == null)
                {
                    return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                              "Could not find a properties {0}.", ComparePropertyNames));
                }

                // Example with value 5, Min 3 and Max 5: Min passes, and Max is equal. If
                // AllowEquality is true, Max is skipped; otherwise the error for Max is returned.
                foreach (var comparePropertyName in ComparePropertyNames)
                {
                    var comparePropertyValue = validationContext.ObjectInstance.GetType().GetProperty(comparePropertyName).GetValue(validationContext.ObjectInstance);

                    decimal valueToTest;
                    decimal compareValue;

                    // A null value or a null compare property skips only that one comparison, and
                    // the loop goes on with the next name.
                    if (value == null || comparePropertyValue == null)
                    {
                        continue;
                    }

                    if (!decimal.TryParse(value.ToString(), out valueToTest))
                    {
                        return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                                  "{0} is not a numeric value.", comparePropertyName));
                    }

                    if (!decimal.TryParse(comparePropertyValue.ToString(), out compareValue))
                    {
                        return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                                  "{0} is not a numeric value.", comparePropertyName));
                    }

                    if (valueToTest == compareValue && AllowEquality)
                    {
                        continue;
                    }

                    else if (valueToTest <= compareValue)
                    {
                        // The error key ends with the name of the compare property rather than the
                        // validated property, so each bound that fails has its own message.
                        return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext
                            .ObjectType
                            .Name, comparePropertyName)));
                    }
                }

            }

            return returnValue;
        }


        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rules = new List<ModelClientValidationRule>();

            foreach (var comparePropertyName in ComparePropertyNames)
            {
                // Each rule gets a type such as "greaterthanminifclicked". This is needed because
                // MVC requires the unobtrusive validation types on one field to be unique.
                var rule = new ModelClientValidationRule()
                {
                    ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, comparePropertyName)),
                    ValidationType = "greaterthan" + comparePropertyName.ToLower() + "ifclicked"
                };

                rule.ValidationParameters.Add("buttonnames", ButtonNames != null ? string.Join(",", ButtonNames) : string.Empty);
                rule.ValidationParameters.Add("comparepropertyname", comparePropertyName);

                rules.Add(rule);
            }

            return rules.ToList();
        }

        /// <summary>
        /// Compares names case-insensitively with invariant culture. ButtonNames must be non-null,
        /// which IsValid checks before calling this.
        /// </summary>
        public bool ContainsButton(string button)
        {
            return ButtonNames.Where(name => string.Equals(name, button, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
        }
    }
}
