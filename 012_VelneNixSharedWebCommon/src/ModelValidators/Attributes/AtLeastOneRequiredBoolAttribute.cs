/*
 * Checks on the server, and describes to the client, a rule that at least one of several named
 * model properties is set. A property counts as set when it is a bool that is true, or any
 * non-null value of another type. IsValid reads each name by reflection on the validated object.
 * GetClientValidationRules hands the same name list to the browser under the
 * "atleastoneboolrequired" type.
 */
using VelneNix.Shared.BusinessLayer;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    public class AtLeastOneRequiredBoolAttribute : ValidationAttribute, IClientValidatable
    {
        /// <summary>
        /// Property names given to the constructor; when this is null or empty, IsValid passes at
        /// once.
        /// </summary>
        private readonly string[] _properties;
        public AtLeastOneRequiredBoolAttribute(
                params string[] properties
            )
        {
            _properties = properties;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (_properties == null || _properties.Length < 1)
                return null;

            foreach (var property in _properties)
            {
                var field = validationContext.ObjectType.GetProperty(property);

                if (field == null)
                    return new ValidationResult(string.Format("unknown property {0}", property));

                var foundValue = field.GetValue(validationContext.ObjectInstance, null);

                // A null value, bool or not, counts as unset and the loop moves on to the next
                // name. The first set property ends the loop with success, which is a null result.
                if (foundValue is bool && (bool)foundValue)
                    return null;

                if (foundValue != null && !(foundValue is bool))
                    return null;
            }

            return new ValidationResult(ErrorMessage);
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // The message is a key, not translated text. For class Order with properties A and B
            // it is "Order_AB_AtLeastOne", because the names are joined with no separator.
            var rule = new ModelClientValidationRule()
            {
                ErrorMessage = string.Format("{0}_{1}_AtLeastOne", metadata.ContainerType.Name, string.Concat(_properties)),
                ValidationType = "atleastoneboolrequired"
            };

            rule.ValidationParameters["properties"] = string.Join(",", _properties);

            yield return rule;
        }
    }
}
