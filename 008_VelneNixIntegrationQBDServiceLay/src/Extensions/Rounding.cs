/*
 * Extension methods that round decimal amounts and quantities to the precision set in the client
 * application's formatting settings.
 */
namespace VelneNix.Integration.QBD.ServiceLayer.Extensions
{
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
    using System;

    static class Rounding
    {
        internal static Decimal Round(this Decimal toRound)
        {
            // The value is formatted to text with the configured format and parsed back, and both
            // calls use the current culture, so the separators in the text match when it is
            // parsed.
            return Decimal.Parse(toRound.ToString(ShClientApplicationSettings.Instance.FormatingSettings.DecimalFormat));
        }

        internal static Decimal RoundQuantity(this Decimal toRound)
        {
            return Decimal.Parse(toRound.ToString(ShClientApplicationSettings.Instance.FormatingSettings.QuantityDecimalFormat));
        }
    }
}
