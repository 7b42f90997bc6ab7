/*
 * Makes a property required only while another property of the same object equals a fixed value.
 * IsValid reads that other property by reflection and returns null (success) when its value
 * differs; otherwise it rejects a null or empty-string value. GetClientValidationRules passes the
 * same property name and value to client script under the "requiredif" type.
 */
namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
    using System.Web.Mvc;
    using VelneNix.Shared.BusinessLayer;

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class RequiredIfAttribute : ValidationAttribute, IClientValidatable {
        #region Constants

        /// <summary>
        /// Filled with the container type name and the property name, so "Customer" and "Street"
        /// give the resource key "Customer_Street_Required".
        /// </summary>
        private const string REQUIRED_FORMAT = "{0}_{1}_Required";

        #endregion
        #region Local Variables

        private string errorMessage;
        private readonly string dependantProperty;
        private object dependantValue;

        #endregion
        #region Properties

        public string ErrorMessage {
            get => this.errorMessage;
            set => this.errorMessage = value;
        }

        #endregion
        #region Constructors

        public RequiredIfAttribute(string dependantPropery, object dependantValue) {
            this.dependantProperty = dependantPropery;
            this.dependantValue = dependantValue;
        }

        #endregion

        protected override ValidationResult IsValid(object value, ValidationContext validationContext) {
            // Every "*." is removed before lookup, so "*.Country" finds Country on the validated
            // type, while the client rule receives the name unchanged.
            PropertyInfo dependantPropertyInfo = validationContext.ObjectType.GetProperty(this.dependantProperty.Replace("*.", ""));
            if(dependantPropertyInfo == null) {
                return new ValidationResult(String.Format("unknown property {0}", this.dependantProperty));
            }

            object dependantPropertyValue = dependantPropertyInfo.GetValue(validationContext.ObjectInstance, null);
            // Static Equals compares by value and treats two nulls as equal, but a boxed int 1
            // does not equal a boxed long 1.
            if(!Equals(dependantPropertyValue, this.dependantValue)) {
                return null;
            }

            // Only null and "" fail, so a string of spaces passes.
            if((value == null) || (value is String && value.ToString() == String.Empty)) {
                // The key uses DisplayName here, while the client rule uses PropertyName.
                return new ValidationResult(StaticProxy.Local.GetString("Model", String.Format(REQUIRED_FORMAT, validationContext.ObjectType.Name, validationContext.DisplayName)));
            }

            return null;
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context) {
            ModelClientValidationRule rule = new ModelClientValidationRule {
                ErrorMessage = StaticProxy.Local.GetString("Model", String.Format(REQUIRED_FORMAT, metadata.ContainerType.Name, metadata.PropertyName)),
                ValidationType = "requiredif"
            };

            rule.ValidationParameters["operator"] = "EqualTo";
            rule.ValidationParameters["dependentvalue"] = this.dependantValue;
            rule.ValidationParameters["dependentproperty"] = this.dependantProperty;

            yield return rule;
        }
    }
}
