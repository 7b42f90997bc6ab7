using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Shared.WebCommon.ModelValidators.Attributes;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.Web
{
    /// <summary>
    /// The web part's model validation attributes, run as MVC runs them, through DataAnnotations.
    /// Messages come from StaticProxy.Local, which without resource files answers with the key.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ValidatorTests
    {
        /// <summary>
        /// Messages are keys of the form Class_Property_Rule, since StaticProxy.Local answers with
        /// the key.
        /// </summary>
        public class Order
        {
            public bool IsUrgent { get; set; }

            [RequiredIf("IsUrgent", true)]
            public string Reason { get; set; }

            [GreaterThan("0")]
            public decimal Quantity { get; set; }

            public DateTime OrderDate { get; set; }

            [GreaterThanDate("OrderDate", true)]
            public DateTime? DeliveryDate { get; set; }
        }

        public class Booking
        {
            [GreaterThanToday]
            public DateTime? Arrival { get; set; }

            [LessThanToday]
            public DateTime? Booked { get; set; }

            [GreaterThanToday(AllowEquality = true)]
            public DateTime? Start { get; set; }
        }

        public ValidatorTests()
        {
            SharedSettings.Use();
        }

        private static IEnumerable<string> Errors(object order)
        {
            var results = new List<ValidationResult>();
            // Passing true makes DataAnnotations run every attribute; with false only the
            // [Required] ones would run.
            Validator.TryValidateObject(order, new ValidationContext(order), results, true);
            // Sorted, so the expected order does not hang on property order.
            return results.Select(r => r.ErrorMessage).OrderBy(m => m);
        }

        [Fact]
        public void EachBrokenRuleGivesItsMessage()
        {
            // An empty Reason counts as missing, and 0 is not greater than "0". Delivery at 23:00
            // the day before still fails although it is under a day earlier.
            var order = new Order { IsUrgent = true, Reason = "", Quantity = 0, OrderDate = new DateTime(2026, 5, 10), DeliveryDate = new DateTime(2026, 5, 9, 23, 0, 0) };

            Assert.Equal(new[] { "Order_DeliveryDate_GreaterThanDate", "Order_Quantity_GreaterThan", "Order_Reason_Required" }, Errors(order));
        }

        [Fact]
        public void RulesHoldOnlyWhereTheyApply()
        {
            // Not urgent, so no reason is needed; delivery on the order's day is allowed.
            var order = new Order { IsUrgent = false, Quantity = 0.01m, OrderDate = new DateTime(2026, 5, 10, 18, 0, 0), DeliveryDate = new DateTime(2026, 5, 10, 9, 0, 0) };

            // Delivery at 9:00 before an 18:00 order passes, so only the dates are compared.
            Assert.Empty(Errors(order));
        }

        [Fact]
        public void TodayIsNeitherAfterNorBeforeTodayUnlessEqualityIsAllowed()
        {
            // Noon today counts as today, neither after nor before it; only AllowEquality lets it
            // pass.
            var today = DateTime.Now.Date.AddHours(12);

            Assert.Equal(new[] { "Booking_Arrival_GreaterThanToday", "Booking_Booked_LessThanToday" }, Errors(new Booking { Arrival = today, Booked = today, Start = today }));
            Assert.Empty(Errors(new Booking { Arrival = today.AddDays(1), Booked = today.AddDays(-1), Start = today }));
        }
    }
}
