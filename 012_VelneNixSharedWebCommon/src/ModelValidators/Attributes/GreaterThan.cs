/*
 * Requires a numeric property to be greater than a fixed bound, or equal to it when AllowEquality
 * is set. The constructor parses the bound once. IsValid parses the property value the same way
 * and compares it with the bound, unless the model has a DoNotApplyGreaterThanValidation property
 * that currently reads true. GetClientValidationRules sends the bound and the equality flag to the
 * browser under the "greaterthan" type.
 */
using VelneNix.Shared.BusinessLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class GreaterThan : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_GreaterThan";
        /// <summary>
        /// Name of an optional model property that switches the check off. It is looked up on each
        /// validation, so any model type can opt out by declaring it.
        /// </summary>
        private const string DEPENDANT_PROPERTY = "DoNotApplyGreaterThanValidation";

        #region [  Variables  ]

        private bool allowEquality;
        /// <summary>
        /// Bound parsed from the constructor argument using current-culture rules.
        /// </summary>
        private decimal dependentValue;

        #endregion

        #region [  Properties  ]

        public bool AllowEquality
        {
            get { return allowEquality; }
            set { allowEquality = value; }
        }

        #endregion

        #region [  Constructors  ]

        public GreaterThan(string value)
        {
            // A non-numeric bound throws here, when the attribute is constructed, instead of
            // failing later during validation.
            if (!decimal.TryParse(value, out dependentValue))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                "{0} is not a numeric value.", value));
            }

        }


        #endregion

        protected override ValidationResult IsValid(object value,
                 ValidationContext validationContext)
        {
            // A null value passes, so an empty field is left to other rules.
            if (value == null)
                return null;

            decimal propertyValue;

            // The value is parsed from its text form, so int, double and string properties all
            // work. With a bound of 0, the value 0.5 passes, and 0 fails unless AllowEquality is
            // true.
            if (!decimal.TryParse(value.ToString(), out propertyValue))
            {
                return new ValidationResult(string.Format(CultureInfo.CurrentCulture,
                              "{0} is not a numeric value.", validationContext.DisplayName));
            }

            var dependentProp = validationContext.ObjectType.GetProperty(DEPENDANT_PROPERTY);

            if (dependentProp != null)
            {
                var dependantTestValue = dependentProp.GetValue(validationContext.ObjectInstance, null);

                bool parsedValue;
                // Only a value whose text parses as true skips the check. A false value or
                // unparsable text leaves the check active.
                if (bool.TryParse(dependantTestValue.ToString(), out parsedValue))
                {
                    if (parsedValue == true)
                    {
                        return null;
                    }
                }
            }

            if (propertyValue == dependentValue && AllowEquality)
            {
                return null;
            }

            else if (propertyValue <= dependentValue)
            {
                // The server message is looked up in the "Shared" section, while the client rule
                // reads its message from "Model".
                return new ValidationResult(StaticProxy.Local.GetString("Shared", string.Format(ERROR_MESSAGE_FORMAT, validationContext
                    .ObjectType
                    .Name, validationContext.DisplayName)));
            }

            return null;
        }


        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "greaterthan"
            };

            rule.ValidationParameters["allowequality"] = AllowEquality;
            rule.ValidationParameters["dependentvalue"] = dependentValue;

            yield return rule;

        }
    }
}
