/*
 * Checks that a date property falls before the server's current day, or on it when AllowEquality
 * is set, and emits a matching "lessthantoday" client rule carrying the flag and the configured
 * JavaScript date format. A null value passes, unparseable text fails with a fixed message, and
 * only the date part is compared.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualBasic.CompilerServices;
using System.Web;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LessThanToday : ValidationAttribute, IClientValidatable
    {
        /// <summary>
        /// Key pattern for the localized message: the model type name, then the display name on the
        /// server or the property name on the client.
        /// </summary>
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_LessThanToday";

        private bool allowEquality;

        #region Properties

        public bool AllowEquality
        {
            get { return this.allowEquality; }
            set { this.allowEquality = value; }
        }

        #endregion Properties

        #region Constructor

        public LessThanToday()
        {

        }

        #endregion Constructor

        #region Methods

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
                return null; //If its a null/empty value this needs to be handled by required field validator.

            // Parsing the value's ToString text accepts both DateTime values and date strings.
            // Current culture rules decide which formats are accepted.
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
                return null;
                
             }
            else if (validateDate.Date >= DateTime.Now.Date) // Check that the date isn't today or in the future. 
            {
                // Yesterday passes; today fails unless AllowEquality is set; tomorrow always
                // fails. Hours and minutes play no part.
                return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType.Name, validationContext.DisplayName)));
            }
            return null;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
                                                                               ControllerContext context)
        {
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "lessthantoday"
            };

            // These entries become data-val-lessthantoday-* attributes. The format entry supplies
            // the configured JavaScript date pattern.
            rule.ValidationParameters["allowequality"] = this.AllowEquality;
            rule.ValidationParameters["format"] = ShConfigurationManager.Instance.Formatting.JavaScriptDateFormat;
            yield return rule;
        }

        #endregion Methods
    }
}
