/*
 * Adapts the RegularExpression attribute by passing construction straight to the built-in adapter,
 * so the server checks, client rules and messages all come from that adapter.
 */
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.WebCommon.ModelValidators
{
    public class ConventionsBasedRegularExpressionAttributeAdapter : RegularExpressionAttributeAdapter
    {
        public ConventionsBasedRegularExpressionAttributeAdapter(ModelMetadata metadata, ControllerContext context, RegularExpressionAttribute attribute)
            : base(metadata, context, attribute)
        {

        }
    }
}
