/*
 * Plugs CompareAttribute into MVC model validation through DataAnnotationsModelValidator, handing
 * metadata, context and attribute to the base class unchanged.
 */
using System.Web.Mvc;

namespace VelneNix.Shared.WebCommon.ModelValidators
{
    public class ConventionsBasedCompareAttributeAdapter : DataAnnotationsModelValidator<CompareAttribute>
    {
        public ConventionsBasedCompareAttributeAdapter(ModelMetadata metadata, ControllerContext context, CompareAttribute attribute)
            : base(metadata, context, attribute)
        {
        }
    }
}
