/*
 * Requires a date property to fall on a later calendar day than another property of the same
 * model, or on the same day when allowEquality is set. IsValid finds the other property by name
 * through reflection and compares only when that property currently holds a DateTime.
 * GetClientValidationRules passes the other property's name, the equality flag and a configured
 * JavaScript date format to the browser as the "greaterthandate" rule.
 */
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class GreaterThanDate : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_GreaterThanDate";

        #region [  Properties  ]

        private bool allowEquality;

        public bool AllowEquality
        {
            get { return allowEquality; }
            set { allowEquality = value; }
        }

        /// <summary>
        /// Name of the property to compare against. It may carry a "*." prefix, which is removed
        /// for the server lookup but sent unchanged to the client.
        /// </summary>
        private string dependantProperty;

        #endregion

        #region [  Constructors  ]
        public GreaterThanDate(string dependantProperty)
            : base()
        {
            this.dependantProperty = dependantProperty;
        }

        public GreaterThanDate(string dependantProperty, bool allowEquality)
            : base()
        {
            this.dependantProperty = dependantProperty;
            this.allowEquality = allowEquality;
        }
        #endregion

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var dependentProp = validationContext.ObjectType.GetProperty(dependantProperty.Replace("*.", ""));

            if (dependentProp == null)
            {
                return new ValidationResult(string.Format("unknown property {0}", dependantProperty));
            }

            var dependantTestValue = dependentProp.GetValue(validationContext.ObjectInstance, null);

            // When the other property is null or is not a DateTime, there is nothing to compare
            // and the value passes.
            if (dependantTestValue != null && dependantTestValue is System.DateTime)
            {
                if (value == null)
                    return null;

                System.DateTime propertyValue = System.DateTime.MinValue;

                // Both sides go through ToString and then TryParse. This means a string value is
                // also accepted if it parses under the current culture.
                if (!System.DateTime.TryParse(value.ToString(), out propertyValue))
                {
                    return new ValidationResult("Invalid date format");
                }

                System.DateTime dependantDateTimeValue = System.DateTime.MinValue;

                if (!System.DateTime.TryParse(dependantTestValue.ToString(), out dependantDateTimeValue))
                {
                    return new ValidationResult("Invalid date format");
                }

                // The time of day is dropped, so two values on the same day count as equal and
                // pass only when allowEquality is set.
                if (propertyValue.Date == dependantDateTimeValue.Date && allowEquality)
                {
                    return null;
                }

                else if (propertyValue.Date <= dependantDateTimeValue.Date)
                {
                    return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext
                        .ObjectType
                        .Name, validationContext.DisplayName)));
                }


            }



            return null;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "greaterthandate"
            };

            rule.ValidationParameters["allowequality"] = AllowEquality;
            // The date format is read from shared configuration on each call rather than stored in
            // the attribute.
            rule.ValidationParameters["format"] = ShConfigurationManager.Instance.Formatting.JavaScriptDateFormat;
            rule.ValidationParameters["dependantproperty"] = dependantProperty;

            yield return rule;
        }
    }
}
