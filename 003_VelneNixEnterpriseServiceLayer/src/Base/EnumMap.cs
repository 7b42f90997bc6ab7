using System;

namespace VelneNix.Enterprise.ServiceLayer.Base
{
    /// <summary>
    /// Converts between a service-layer enum and the business-layer enum it mirrors where the two
    /// declare different members: the member of the same name (case aside) is taken; a value with
    /// no such member keeps its number, as a cast would.
    /// </summary>
    internal static class EnumMap
    {
        internal static T ByName<T>(Enum value) where T : struct
        {
            return Enum.TryParse(value.ToString(), true, out T result) && Enum.IsDefined(typeof(T), result)
                ? result
                : (T)Enum.ToObject(typeof(T), Convert.ToInt64(value));
        }
    }
}
