/*
 * Checks that a date property falls after the server's current day, but only while another boolean
 * property on the same model is true. IsValid reads that dependent property by reflection and runs
 * the date check only when it holds true. GetClientValidationRules emits a "greaterthantodayif"
 * rule with the raw dependent name, the equality flag and the configured JavaScript date format,
 * so the browser can repeat the check.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Mvc;
using System.Reflection;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class GreaterThanTodayIf : ValidationAttribute, IClientValidatable
    {
        /// <summary>
        /// Key pattern for the localized message: the model type name, then the display name on the
        /// server or the property name on the client, e.g. "Booking_EndDate_GreaterThanTodayIf".
        /// </summary>
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_GreaterThanTodayIf";

        private bool allowEquality;

        /// <summary>
        /// Name of the boolean property that switches the check on. It may carry a "*." marker,
        /// which the server lookup strips and the client rule keeps.
        /// </summary>
        private string dependantProperty;

        #region Properties

        public bool AllowEquality
        {
            get { return this.allowEquality; }
            set { this.allowEquality = value; }
        }

        #endregion Properties

        #region Constructor

        public GreaterThanTodayIf(string dependantProperty)
        {
            // Set the dependent hidden control
            this.dependantProperty = dependantProperty;
        }

        #endregion Constructor

        #region Methods

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Every "*." is removed before the lookup, so "*.HasExpiry" resolves the public
            // property HasExpiry on the model type. The name match is case-sensitive.
            PropertyInfo prop = validationContext.ObjectType.GetProperty(dependantProperty.Replace("*.", ""));

            if (prop == null)
                return new ValidationResult(string.Format("unknown property {0}", dependantProperty));

            object propVal = prop.GetValue(validationContext.ObjectInstance, null);

            // Only a boxed true enables the check, and a bool? holding true boxes as bool. Null,
            // false or any non-bool value lets the field pass without the date check.
            if (propVal != null && propVal is bool && ((bool)propVal))
            {
                if (value == null)
                    return null; //If its a null/empty value this needs to be handled by required field validator.

                DateTime validateDate;

                // Parse the date and check that it is input in a valid format. 
                if (!DateTime.TryParse(value.ToString(), out validateDate))
                {
                    // If not a valid date object
                    return new ValidationResult("Invalid date format");
                }

                // Case to check for equality.
                if (validateDate.Date == DateTime.Now.Date && this.allowEquality)
                {
                    return null; // Today is accepted when equality is allowed.
                }
                else if (validateDate.Date <= DateTime.Now.Date) // Check that the date isn't today or in the past. 
                {
                    // Time of day is dropped on both sides. With AllowEquality false, today at
                    // 23:59 still fails and tomorrow at 00:00 passes.
                    return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType.Name, validationContext.DisplayName)));
                }
            }

            // Reached when the dependent flag is off or the date lies after today.
            return null;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
                                                                               ControllerContext context)
        {
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "greaterthantodayif"
            };

            // In MVC unobtrusive validation each entry becomes a
            // data-val-greaterthantodayif-{name} attribute on the input.
            rule.ValidationParameters["allowequality"] = this.AllowEquality;
            rule.ValidationParameters["format"] = ShConfigurationManager.Instance.Formatting.JavaScriptDateFormat;
            rule.ValidationParameters["dependantproperty"] = this.dependantProperty; 
            yield return rule;
        }

        #endregion Methods
    }
}
