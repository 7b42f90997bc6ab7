/*
 * Fails a numeric property when it is not less than another property, unless any of the listed
 * boolean condition properties is false. IsValid first scans the condition properties, then reads
 * the compared property by reflection and parses both values as decimals. AllowEquality lets equal
 * values pass. GetClientValidationRules sends the same settings to the browser under the
 * "lessthanif" rule.
 */
using VelneNix.Shared.BusinessLayer;
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    public class LessThanIfAttribute : ValidationAttribute, IClientValidatable
    {
        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
        private String lessThanErrorMessage = StaticProxy.Local.GetString("Model", "ValueMustBeLessThan");
        private String lessThanOrEqualToErrorMessage = StaticProxy.Local.GetString("Model", "ValueMustBeLessThanOrEqual");

        /// <summary>
        /// Names of the condition properties; a "*." prefix is stripped for the server lookup but
        /// sent unchanged to the client.
        /// </summary>
        private readonly string[] _properties;
        private readonly string _dependentProperty;

        /// <summary>
        /// When true, a value equal to the compared value passes instead of failing.
        /// </summary>
        private bool allowEquality;

        public bool AllowEquality
        {
            get { return allowEquality; }
            set { allowEquality = value; }
        }

        public LessThanIfAttribute(string dependantProperty, params string[] properties)
        {
            _properties = properties;
            _dependentProperty = dependantProperty;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Starts true; any condition property holding false turns the comparison off, while
            // non-bool and null values are ignored.
            bool checkValue = true;

            foreach (string property in _properties)
            {
                var curProp = validationContext.ObjectType.GetProperty(property.Replace("*.",""));

                if (curProp == null)
                {
                    // An unknown condition name fails validation at once, before the compared
                    // property is read.
                    return new ValidationResult(string.Format("unknown property {0}", property));
                }

                var propValue = curProp.GetValue(validationContext.ObjectInstance, null);
                if (propValue != null && propValue is bool)
                    if (!((bool)propValue))
                        checkValue = false;
            }

            var dependantProp = validationContext.ObjectType.GetProperty(
                _dependentProperty.Replace("*.", ""));

            if (dependantProp == null)
            {
                return new ValidationResult(string.Format(
                    CultureInfo.CurrentCulture,
                    "Could not find a property named {0}.",
                    _dependentProperty));
            }
            
            var dependantValue = dependantProp.GetValue(validationContext.ObjectInstance, null);

            // A missing value on either side counts as valid, even when the conditions hold.
            if (value == null || dependantValue == null)
            {
                return null;
            }

            decimal decValue;
            // Both sides go through ToString and decimal.TryParse with the current culture, so an
            // int 10 and a string "10" compare as equal.
            if (!decimal.TryParse(value.ToString(), out decValue))
            {
                return new ValidationResult(string.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", validationContext.DisplayName));
            }
            decimal decDependentValue;
            if (!decimal.TryParse(dependantValue.ToString(), out decDependentValue))
            {
                return new ValidationResult(string.Format(CultureInfo.CurrentCulture, "{0} is not a numeric value.", _dependentProperty));
            }

            // Example with value 5 and compared value 5: AllowEquality true returns here; false
            // reaches the next branch, where 5 >= 5 fails. Value 3 passes, value 7 fails, and any
            // false condition lets every value pass.
            if (checkValue && decValue == decDependentValue && AllowEquality)
            {
                return null;
            }
            else if (decValue >= decDependentValue & checkValue)
            {
                // ErrorMessage is used as a resource key in the "Model" set, not as the final
                // text.
                return new ValidationResult(StaticProxy.Local.GetString("Model", ErrorMessage));
            }

            return null;
        }

        public System.Collections.Generic.IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", ErrorMessage),
                ValidationType = "lessthanif",
            };

            // Condition names are joined with commas, so client script must split them on commas
            // to read them.
            rule.ValidationParameters["properties"] = String.Join(",",this._properties);
            rule.ValidationParameters["dependentproperty"] = this._dependentProperty;
            rule.ValidationParameters["allowequality"] = this.AllowEquality;

            yield return rule;
        }
    }
}
