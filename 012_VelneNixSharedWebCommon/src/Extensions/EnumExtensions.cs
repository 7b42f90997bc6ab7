/*
 * Localizes an enum value through the "Model" resources with key DeclaringType_EnumType_Value,
 * e.g. Order_Status_Open for Status nested in Order; a non-nested enum gives "_Status_Open" with a
 * leading underscore.
 */
using VelneNix.Shared.BusinessLayer;
using System;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class EnumExtensions
    {
        public static string ToLocalizedString(this Enum enumValue)
        {
            string key = string.Format("{0}_{1}_{2}", enumValue.GetType().DeclaringType != null ? enumValue.GetType().DeclaringType.Name : string.Empty,
                                                      enumValue.GetType().Name,
                                                      enumValue);

            return StaticProxy.Local.GetString("Model", key);
        }
    }
}
