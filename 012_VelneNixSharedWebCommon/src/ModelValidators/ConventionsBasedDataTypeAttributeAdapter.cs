/*
 * Builds the client rule for a DataType attribute with a localized message, looked up in the
 * "Model" section under a key of container type, property name and "_DataType". The lookup runs
 * only when an HTTP context exists. If the result is empty, the attribute's own error message is
 * used instead.
 */
using VelneNix.Shared.BusinessLayer;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators
{
    public class ConventionsBasedDataTypeAttributeAdapter : DataAnnotationsModelValidator<DataTypeAttribute>
    {
        public ConventionsBasedDataTypeAttributeAdapter(ModelMetadata metadata, ControllerContext context, DataTypeAttribute attribute)
            : base(metadata, context, attribute)
        {

        }

        public override IEnumerable<ModelClientValidationRule> GetClientValidationRules()
        {
            string key = string.Format("{0}_{1}_DataType", Metadata.ContainerType.Name, Metadata.PropertyName);

            string errorMessage = string.Empty;

            if (HttpContext.Current != null)
                errorMessage = StaticProxy.Local.GetString("Model", key);

            if (string.IsNullOrEmpty(errorMessage))
                errorMessage = base.ErrorMessage;

            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = errorMessage
            };

            // Date, EmailAddress, Password and Url map to client validation types. Any other data
            // type leaves ValidationType unset.
            switch (Attribute.DataType)
            {
                case DataType.Date:
                    rule.ValidationType = "date";
                    break;
                case DataType.EmailAddress:
                    rule.ValidationType = "email";
                    break;
                case DataType.Password:
                    rule.ValidationType = "password";
                    break;
                case DataType.Url:
                    rule.ValidationType = "url";
                    break;
            }

            return new[] { rule };
        }
    }
}
