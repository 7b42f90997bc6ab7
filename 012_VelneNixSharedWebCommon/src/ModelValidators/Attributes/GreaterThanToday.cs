using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    /// <summary>
    /// Validates a date property against the server's current date; only the date part counts, so
    /// the time of day is ignored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class GreaterThanToday : ValidationAttribute, IClientValidatable
    {
        /// <summary>
        /// Resource key is built from the model type name and the property name, e.g.
        /// "Order_DeliveryDate_GreaterThanToday".
        /// </summary>
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_GreaterThanToday";

        private bool allowEquality;

        #region Properties

        public bool AllowEquality
        {
            get { return this.allowEquality; }
            set { this.allowEquality = value; }
        }

        #endregion Properties

        #region Constructor

        public GreaterThanToday()
        {

        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// A date of today fails unless AllowEquality is set, because only the equality branch
        /// returns early for today.
        /// </summary>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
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
            else if (validateDate.Date <= DateTime.Now.Date) // Check that the date is after today. 
            {
                // Uses DisplayName here but PropertyName on the client, so both keys match only
                // when no display name differs from the property name.
                return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType.Name, validationContext.DisplayName)));
            }
            return null; // This should pass since the Date is a future date.
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
                                                                               ControllerContext context)
        {
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "greaterthantoday"
            };

            // The client script reads these parameter names, so they must stay lowercase and match
            // the adapter for "greaterthantoday".
            rule.ValidationParameters["allowequality"] = this.AllowEquality;
            // The date format is sent along so the browser parses dates the same way the
            // configuration formats them.
            rule.ValidationParameters["format"] = ShConfigurationManager.Instance.Formatting.JavaScriptDateFormat;
            yield return rule;
        }

        #endregion Methods
    }
}
