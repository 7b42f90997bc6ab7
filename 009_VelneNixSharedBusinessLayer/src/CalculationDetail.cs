using System;
using System.Linq;

namespace VelneNix.Shared.BusinessLayer
{
    /// <summary>
    /// One line of a price calculation. How PromoValue is read depends on PromoType.
    /// </summary>
    public class CalculationDetail
    {
        public string Name { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        public decimal Total { get; set; }
        public string Symbol { get; set; }
        public decimal PromoValue { get; set;}
        public PromotionalTypes PromoType { get; set;}
        public int? ApplicationVersionModuleId { get; set; }
        public Guid? ApplicationVersionModuleGid { get; set; }
        public CalculationDetail()
        {
        }

        public enum PromotionalTypes
        {
            /// <summary>
            /// Unknown is the default value, so an unset PromoType reads as Unknown.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Only for SMS - The promo value contains the new price
            /// </summary>
            LicencePriceDiscount = 1,
            /// <summary>
            /// Only for SMS - The promo value represents the percentage that has to be removed from the Full price Total
            /// </summary>
            PercentageDiscount = 2,
            /// <summary>
            /// Only for SMS - The promo value contains the total number of free licences
            /// </summary>
            FreeLicencesDiscount = 3
        }
    }
}
