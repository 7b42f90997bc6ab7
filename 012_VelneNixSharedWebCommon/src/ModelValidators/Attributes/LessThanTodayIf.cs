/*
 * Checks that a date property falls before the server's current day, but only while a named
 * boolean property on the same model is true. IsValid finds that property by reflection and fails
 * with an "unknown property" message when it is absent. Otherwise the date check runs only if the
 * property holds true. GetClientValidationRules passes the raw dependent name, the equality flag
 * and the JavaScript date format to a "lessthantodayif" client rule.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Microsoft.VisualBasic.CompilerServices;
using System.Web;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LessThanTodayIf : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_LessThanTodayIf";

        #region Properties

        private bool allowEquality;

        /// <summary>
        /// Name of the controlling boolean property, possibly prefixed with "*.".
        /// </summary>
        private string dependantProperty;

        public bool AllowEquality
        {
            get { return this.allowEquality; }
            set { this.allowEquality = value; }
        }
        #endregion Properties

        #region Constructor

        public LessThanTodayIf(string dependantProperty)
        {
            // set the dependant property hidden control
            this.dependantProperty = dependantProperty;
        }

        #endregion Constructor

        #region Methods

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Each "*." is stripped first, so "*.IsPast" looks up IsPast. The lookup is
            // case-sensitive and covers public properties only.
            PropertyInfo prop = validationContext.ObjectType.GetProperty(dependantProperty.Replace("*.",""));

            // A misspelled dependent name fails the field with this message instead of letting it
            // pass.
            if (prop == null)
                return new ValidationResult(string.Format("unknown property {0}", dependantProperty));

            object propVal = prop.GetValue(validationContext.ObjectInstance, null);

            // Null, false or a non-bool value skips the date check; only a boxed true, including a
            // bool? holding true, enables it.
            if (propVal != null && propVal is bool && ((bool) propVal))
            {
                if (value == null)
                    return null; //If its a null/empty value this needs to be handled by required field validator.

                // The value's ToString text is parsed with current culture rules, so both DateTime
                // values and date strings are accepted.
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
                    // With the flag on, yesterday passes, today passes only with AllowEquality,
                    // and tomorrow fails. Time of day is ignored.
                    return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType.Name, validationContext.DisplayName)));
                }
            }

            // Reached when the flag is off or the date lies before today.
            return null;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
                                                                               ControllerContext context)
        {
            var rule = new ModelClientValidationRule
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "lessthantodayif"
            };

            rule.ValidationParameters["allowequality"] = this.AllowEquality;
            rule.ValidationParameters["format"] = ShConfigurationManager.Instance.Formatting.JavaScriptDateFormat;
            // The raw name, "*." included, goes to the client, while the server lookup above
            // strips it.
            rule.ValidationParameters["dependantproperty"] = this.dependantProperty;
            yield return rule;
        }

        #endregion Methods
    }
}
