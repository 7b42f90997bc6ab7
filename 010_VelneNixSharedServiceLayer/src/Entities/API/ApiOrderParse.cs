/*
 * Holds an order's id, number, decimal format and item list, with a second class for each item's
 * code, name and id; neither class has any behaviour.
 */
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Entities.API;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ApiOrderParse
    {
        /// <summary>
        /// Nullable, so an order with no id is null rather than 0.
        /// </summary>
        public int? OrderId { get; set; }
        public string OrderNumber { get; set; }
        public string DecimalFormat { get; set; }
        public List<ApiOrderItems> OrderItems { get; set; }
    }

    public class ApiOrderItems
    {
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public int OrderItemId { get; set; }
    }
}
