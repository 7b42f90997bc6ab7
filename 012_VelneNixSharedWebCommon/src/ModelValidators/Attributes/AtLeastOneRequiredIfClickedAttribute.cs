/*
 * Requires that a list property holds at least one item whose named property is non-null, but only
 * when the form was submitted by one of the listed buttons. The pressed button is read from the
 * "action" form field of the current request and matched case-insensitively by ContainsButton. On
 * any other submit the rule passes. Both the server error and the client message are localized
 * texts, looked up in the "Model" section by a key built from the container type and the property.
 */
using VelneNix.Shared.BusinessLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    public class AtLeastOneRequiredIfClickedAttribute : ValidationAttribute, IClientValidatable
    {
        private const string ERROR_MESSAGE_FORMAT = "{0}_{1}_AtLeastOneRequired";

        #region [  Properties  ]

        /// <summary>
        /// Names of the buttons that trigger the rule; a null array turns the rule off.
        /// </summary>
        public string[] ButtonNames { get; set; }

        /// <summary>
        /// Property read by reflection on each item of the list.
        /// </summary>
        public string PropertyName { get; set; }

        #endregion

        #region [  Constructors  ]

        public AtLeastOneRequiredIfClickedAttribute(string propertyName, params string[] buttonNames)
        {
            PropertyName = propertyName;
            ButtonNames = buttonNames;
        }

        #endregion

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A null list fails when one of the named buttons was pressed.
            if (value == null && !string.IsNullOrEmpty(HttpContext.Current.Request.Form["action"]) && ButtonNames != null &&
               ContainsButton(HttpContext.Current.Request.Form["action"]))
            {
                return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType
                    .Name, validationContext.DisplayName)));
            }

            else if (!string.IsNullOrEmpty(HttpContext.Current.Request.Form["action"]) && ButtonNames != null &&
               ContainsButton(HttpContext.Current.Request.Form["action"]))
            {
                IList enumerable = (value as IList);

                // An empty list falls through to the error. So does a list whose items all hold
                // null in PropertyName.
                foreach (var item in enumerable)
                {
                    var currenValue = item.GetType().GetProperty(PropertyName).GetValue(item);

                    if (currenValue != null)
                        return ValidationResult.Success;
                }

                return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, validationContext.ObjectType
                    .Name, validationContext.DisplayName)));
            }

            return ValidationResult.Success;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // The server key uses the display name and the client key uses the property name. The
            // two keys are the same only when the display name equals the property name.
            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = StaticProxy.Local.GetString("Model", string.Format(ERROR_MESSAGE_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "atleastonerequiredifbuttonclicked"
            };

            rule.ValidationParameters.Add("buttonnames", ButtonNames != null ? string.Join(",", ButtonNames) : string.Empty);
            rule.ValidationParameters.Add("propertyname", PropertyName);

            yield return rule;
        }

        /// <summary>
        /// Compares with invariant culture and ignores case, so "Save" and "SAVE" are the same
        /// button. Callers check ButtonNames for null before calling this.
        /// </summary>
        public bool ContainsButton(string button)
        {
            return ButtonNames.Where(name => string.Equals(name, button, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
        }
    }
}
