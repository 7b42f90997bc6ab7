/*
 * Turns a bool into display text by looking up the key "Bool_True" or "Bool_False" in the "Shared"
 * resources.
 */
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class BoolExtensions
    {
        public static string ToLocalizedString(this bool value)
        {
            string key = string.Format("Bool_{0}", value);
            return StaticProxy.Local.GetString("Shared", key);
        }
    }
}
