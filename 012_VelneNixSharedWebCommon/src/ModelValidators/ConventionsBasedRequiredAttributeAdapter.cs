/*
 * Adapts the Required attribute by passing construction straight to the built-in adapter, so the
 * server checks, client rules and messages all come from that adapter.
 */
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.WebCommon.ModelValidators
{
    public class ConventionsBasedRequiredAttributeAdapter : RequiredAttributeAdapter
    {
        public ConventionsBasedRequiredAttributeAdapter(ModelMetadata metadata, ControllerContext context, RequiredAttribute attribute)
            : base(metadata, context, attribute)
        {

        }
    }
}
