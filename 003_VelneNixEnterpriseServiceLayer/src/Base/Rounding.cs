/*
 * Rounds a decimal by formatting it with the client application's configured decimal or quantity
 * format and parsing the text back, so the kept precision follows configuration, not a fixed digit
 * count.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;

namespace VelneNix.Enterprise.ServiceLayer.Base
{
    /// <summary>
    /// Provides rounding functionality
    /// </summary>
    internal static class Rounding
    {
        internal static decimal Round(this decimal toRound)
        {
            return decimal.Parse(toRound.ToString(ShClientApplicationSettings.Instance.FormatingSettings.DecimalFormat));
        }

        internal static decimal RoundQuantity(this decimal toRound)
        {
            return decimal.Parse(toRound.ToString(ShClientApplicationSettings.Instance.FormatingSettings.QuantityDecimalFormat));
        }
    }

}
