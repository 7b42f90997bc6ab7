/*
 * Checks the web model validation attributes by running Validator.TryValidateObject over small
 * model classes. This is the same DataAnnotations route that MVC validation takes. The sorted
 * error messages are compared against resource keys built from class, property and rule. Order,
 * Booking and Payment each carry the attributes under test. The Payment checks also need
 * HttpContext.Current to hold a POST with an action field. PostedAction supplies that request, and
 * the fact clears it again in a finally block.
 */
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
        public class Order
        {
            public bool IsUrgent { get; set; }

            /// <summary>
            /// Reason is required only while IsUrgent is true. An empty string counts as missing,
            /// as the first fact shows.
            /// </summary>
            [RequiredIf("IsUrgent", true)]
            public string Reason { get; set; }

            /// <summary>
            /// The bound is passed as a string. A quantity of 0 fails, and 0.01 passes.
            /// </summary>
            [GreaterThan("0")]
            public decimal Quantity { get; set; }

            public DateTime OrderDate { get; set; }

            /// <summary>
            /// With equality allowed, a delivery on the order's day passes even at an earlier hour.
            /// An hour before midnight on the previous day fails.
            /// </summary>
            [GreaterThanDate("OrderDate", true)]
            public DateTime? DeliveryDate { get; set; }
        }

        public class Booking
        {
            [GreaterThanToday]
            public DateTime? Arrival { get; set; }

            [LessThanToday]
            public DateTime? Booked { get; set; }

            /// <summary>
            /// Start allows today. Arrival does not, and Booked must be before today.
            /// </summary>
            [GreaterThanToday(AllowEquality = true)]
            public DateTime? Start { get; set; }
        }

        public class Payment
        {
            public decimal Total { get; set; }

            public decimal Paid { get; set; }

            /// <summary>
            /// Amount, which does not allow equality, and Deposit, which does, both compare against
            /// Total and Paid. The message key joins the two names.
            /// </summary>
            [LessThanReminder("Total,Paid", false, "save")]
            public decimal? Amount { get; set; }

            [LessThanReminder("Total,Paid", true, "save")]
            public decimal? Deposit { get; set; }
        }

        /// <summary>
        /// A posted form with only the given "action" field, as the clicked button sends it.
        /// </summary>
        private class PostedAction : System.Web.HttpWorkerRequest
        {
            /// <summary>
            /// The body is the whole form as ASCII, such as "action=Save".
            /// </summary>
            private readonly byte[] body;
            public PostedAction(string action) { body = System.Text.Encoding.ASCII.GetBytes("action=" + action); }
            public override string GetUriPath() => "/Payments/Edit";
            public override string GetQueryString() => "";
            public override string GetRawUrl() => "/Payments/Edit";
            public override string GetHttpVerbName() => "POST";
            public override string GetHttpVersion() => "HTTP/1.1";
            public override string GetRemoteAddress() => "127.0.0.1";
            public override int GetRemotePort() => 0;
            public override string GetLocalAddress() => "127.0.0.1";
            public override int GetLocalPort() => 80;
            /// <summary>
            /// Only the content type and length headers are answered. All other headers read as
            /// null.
            /// </summary>
            public override string GetKnownRequestHeader(int index) =>
                index == HeaderContentType ? "application/x-www-form-urlencoded" : index == HeaderContentLength ? body.Length.ToString() : null;
            public override byte[] GetPreloadedEntityBody() => body;
            /// <summary>
            /// The whole body is preloaded, so the form is read from memory and not from a stream.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() => true;
            public override void SendStatus(int statusCode, string statusDescription) { }
            public override void SendKnownResponseHeader(int index, string value) { }
            public override void SendUnknownResponseHeader(string name, string value) { }
            public override void SendResponseFromMemory(byte[] data, int length) { }
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        public ValidatorTests()
        {
            SharedSettings.Use();
        }

        private static IEnumerable<string> Errors(object order)
        {
            var results = new List<ValidationResult>();
            // Passing true validates every property attribute, not only Required ones. Without it,
            // most of the rules under test would not run.
            Validator.TryValidateObject(order, new ValidationContext(order), results, true);
            // Sorting the messages lets facts compare them without depending on attribute order.
            return results.Select(r => r.ErrorMessage).OrderBy(m => m);
        }

        [Fact]
        public void EachBrokenRuleGivesItsMessage()
        {
            // Three rules break at once: an empty reason while urgent, a zero quantity, and a
            // delivery one hour before the order's day begins.
            var order = new Order { IsUrgent = true, Reason = "", Quantity = 0, OrderDate = new DateTime(2026, 5, 10), DeliveryDate = new DateTime(2026, 5, 9, 23, 0, 0) };

            Assert.Equal(new[] { "Order_DeliveryDate_GreaterThanDate", "Order_Quantity_GreaterThan", "Order_Reason_Required" }, Errors(order));
        }

        [Fact]
        public void RulesHoldOnlyWhereTheyApply()
        {
            // Not urgent, so no reason is needed; delivery on the order's day is allowed.
            var order = new Order { IsUrgent = false, Quantity = 0.01m, OrderDate = new DateTime(2026, 5, 10, 18, 0, 0), DeliveryDate = new DateTime(2026, 5, 10, 9, 0, 0) };

            Assert.Empty(Errors(order));
        }

        [Fact]
        public void TodayIsNeitherAfterNorBeforeTodayUnlessEqualityIsAllowed()
        {
            // Noon keeps today, and a day either side of it, clear of midnight.
            var today = DateTime.Now.Date.AddHours(12);

            Assert.Equal(new[] { "Booking_Arrival_GreaterThanToday", "Booking_Booked_LessThanToday" }, Errors(new Booking { Arrival = today, Booked = today, Start = today }));
            Assert.Empty(Errors(new Booking { Arrival = today.AddDays(1), Booked = today.AddDays(-1), Start = today }));
        }

        [Fact]
        public void WhatIsLeftMustExceedTheReminderUnlessEqualityIsAllowed()
        {
            // A static context is needed for the reminder attribute. The finally block clears it,
            // so it does not leak into other tests.
            System.Web.HttpContext.Current = new System.Web.HttpContext(new PostedAction("Save"));
            try
            {
                // 100 - 30 leaves 70: more than 60 passes, exactly 70 passes only where equality is allowed.
                Assert.Empty(Errors(new Payment { Total = 100, Paid = 60, Amount = 30, Deposit = 30 }));
                // Paid 70 equals 100 − 30. Only Amount, which does not allow equality, fails, so
                // there is one message.
                Assert.Equal(new[] { "Payment_TotalPaid_LessThanReminderAttribute" }, Errors(new Payment { Total = 100, Paid = 70, Amount = 30, Deposit = 30 }));
                // With Paid 80 only 20 is left, below both 30s, so both properties fail under the
                // same key.
                Assert.Equal(new[] { "Payment_TotalPaid_LessThanReminderAttribute", "Payment_TotalPaid_LessThanReminderAttribute" }, Errors(new Payment { Total = 100, Paid = 80, Amount = 30, Deposit = 30 }));
            }
            finally
            {
                System.Web.HttpContext.Current = null;
            }
        }
    }
}
