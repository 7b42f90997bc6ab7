/*
 * Compares numbers on MVC models, on the server and in the browser: the annotated value must be
 * greater than the value of another property on the same object, and equality can be allowed.
 * IsValid first checks the switch properties and skips the comparison when any of them holds a
 * boolean false. It then reads the dependent property by reflection, parses both values as
 * decimals and compares them. GetClientValidationRules sends the same settings to the client as a
 * "greaterthanif" rule.
 */
using VelneNix.Shared.BusinessLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    /// <summary>
    /// Validates that the annotated numeric value is greater than (or, with AllowEquality, equal to)
    /// the dependent property's value,
    /// unless any switch property holds false.
    /// </summary>
    public class GreaterThanIfAttribute : ValidationAttribute, IClientValidatable
    {
        private string errorMessage;
        private readonly String[] _properties;
        private readonly String _dependentProperty;

        private Boolean allowEquality;

        public Boolean AllowEquality
        {
            get { return allowEquality; }
            set { allowEquality = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        private String GreaterThanErrorMessage = StaticProxy.Local.GetString("Model", "ValueMustBeGreaterThan");
        private String GreaterThanOrEqualToErrorMessage = StaticProxy.Local.GetString("Model", "ValueMustBeGreaterThanOrEqual");

        /// <summary>
        /// dependantProperty names the property to compare against; properties lists the switch
        /// properties, and with none listed the comparison always runs.
        /// </summary>
        public GreaterThanIfAttribute(String dependantProperty, params String[] properties)
        {
            _properties = properties;
            _dependentProperty = dependantProperty;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            foreach (var rawProperty in _properties)
            {
                // Every "*." marker is removed so the name resolves on the model type; error text
                // still shows the raw name.
                var propertyName = rawProperty.Replace("*.", "");
                PropertyInfo property = validationContext.ObjectType.GetProperty(propertyName);
                if (property == null)
                {
                    return new ValidationResult(String.Format("unknown property {0}", rawProperty));
                }

                var propertyValue = property.GetValue(validationContext.ObjectInstance, null);

                // Only a boolean false turns the rule off; null, true or non-boolean values let
                // the loop go on, and an unknown name earlier in the list returns an error first.
                if ((propertyValue != null) && ((propertyValue is bool) && (bool)propertyValue == false))
                {
                    return null;
                }
            }

            var rawProp = _dependentProperty.Replace("*.", "");
            PropertyInfo dependentProperty = validationContext.ObjectType.GetProperty(rawProp);
            if (dependentProperty == null)
            {
                return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "Could not find a property named {0}.", _dependentProperty));
            }


            var dependentValue = dependentProperty.GetValue(validationContext.ObjectInstance, null);
            // A null on either side counts as valid.
            if (value == null || dependentValue == null)
            {
                return null;
            }

            // Parsing goes through ToString, so any value whose text parses as a decimal under the
            // current culture is accepted.
            if (!Decimal.TryParse(value.ToString(), out decimal decimalValue))
            {
                return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", validationContext.DisplayName));
            }

            if (!Decimal.TryParse(dependentValue.ToString(), out decimal decimalDependentValue))
            {
                return new ValidationResult(String.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", _dependentProperty));
            }

            // Example: value 5 against dependent value 5 passes only with AllowEquality set;
            // otherwise 5 <= 5 below fails.
            if (decimalValue == decimalDependentValue && AllowEquality)
            {
                return null;
            }

            if (decimalValue <= decimalDependentValue)
            {
                // ErrorMessage is a lookup key in the "Model" resource section, not the message
                // text itself.
                return new ValidationResult(StaticProxy.Local.GetString("Model", ErrorMessage));
            }

            return null;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", ErrorMessage),
                ValidationType = "greaterthanif"
            };
            // The client gets the raw names with their "*." markers, plus AllowEquality as a
            // boolean.
            rule.ValidationParameters["properties"] = string.Join(",", _properties);
            rule.ValidationParameters["dependentproperty"] = _dependentProperty;
            rule.ValidationParameters["allowequality"] = AllowEquality;
            yield return rule;
        }
    }
}
