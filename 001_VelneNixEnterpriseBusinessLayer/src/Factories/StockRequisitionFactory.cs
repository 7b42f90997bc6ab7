/*
 * Maps a StockRequisitionType value to the concrete StockRequisition class that handles it, and
 * either builds a new instance of that class or hands back an existing one. The five overloads
 * share one mapping: WriteOff, GoodsIntake, PersonalReturn, DepartmentReturn, Location2Location,
 * Department and Personal each have their own subclass, while Location2External,
 * PurchaseOrderReceiving, PurchaseOrderReturn and any unlisted value fall back to the base
 * StockRequisition. The overloads differ only in what they pass to the constructor: nothing, an
 * id, a filter with arguments, or an existing requisition. The class is static and holds no state,
 * so calls can come in any order; a new type needs a case in all five switches to be mapped the
 * same way everywhere.
 */
using System;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.Factories
{
    /// <summary>
    /// Class that new a stock requisition depending of the type.
    /// </summary>
    public static class StockRequisitionFactory
    {
        #region Methods
        /// <summary>
        /// Creating a instance of a stock requisition by the type.
        /// </summary>
        /// <param name="type">Type of the stock requisition.</param>
        /// <returns>Instance of the stock requisition.</returns>
        public static Objects.StockRequisition CreateStockRequisition(Objects.StockRequisition.StockRequisitionType type)
        {
            // Every enum value returns an instance and none throws. For example, GoodsIntake gives
            // a StockRequisitionReceive, and a value with no case of its own reaches default and
            // gets a plain StockRequisition.
            switch (type)
            {
                case Objects.StockRequisition.StockRequisitionType.WriteOff:
                    return new Objects.StockRequisitionWriteOff();

                case Objects.StockRequisition.StockRequisitionType.GoodsIntake:
                    return new Objects.StockRequisitionReceive();

                case Objects.StockRequisition.StockRequisitionType.PersonalReturn:
                    return new Objects.StockRequisitionPersonalReturn();

                case Objects.StockRequisition.StockRequisitionType.DepartmentReturn:
                    return new Objects.StockRequisitionDepartmentReturn();

                // These three types share the base class because no subclass is mapped for them,
                // so they behave exactly like the default branch.
                case Objects.StockRequisition.StockRequisitionType.Location2External:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReceiving:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReturn:
                    return new Objects.StockRequisition();

                case Objects.StockRequisition.StockRequisitionType.Location2Location:
                    return new Objects.StockRequisitionMoveStockOrder();

                case Objects.StockRequisition.StockRequisitionType.Department:
                    return new Objects.StockRequisitionDepartmentOrder();

                case Objects.StockRequisition.StockRequisitionType.Personal:
                    return new Objects.StockRequisitionPersonalOrder();

                default:
                    return new Objects.StockRequisition();
            }
        }

        /// <summary>
        /// Creating a instance of a stock requisition by the type with specific id.
        /// </summary>
        /// <param name="type">Type of the stock requisition.</param>
        /// <param name="id">Id of the stock requesition.</param>
        /// <returns>Instance of the stock requisition.</returns>
        public static Objects.StockRequisition CreateStockRequisition(Objects.StockRequisition.StockRequisitionType type, int id)
        {
            // The mapping is the same as in the parameterless overload; the id is passed on to the
            // chosen constructor unchanged, and this method does not check it.
            switch (type)
            {
                case Objects.StockRequisition.StockRequisitionType.WriteOff:
                    return new Objects.StockRequisitionWriteOff(id);

                case Objects.StockRequisition.StockRequisitionType.GoodsIntake:
                    return new Objects.StockRequisitionReceive(id);

                case Objects.StockRequisition.StockRequisitionType.PersonalReturn:
                    return new Objects.StockRequisitionPersonalReturn(id);

                case Objects.StockRequisition.StockRequisitionType.DepartmentReturn:
                    return new Objects.StockRequisitionDepartmentReturn(id);

                case Objects.StockRequisition.StockRequisitionType.Location2External:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReceiving:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReturn:
                    return new Objects.StockRequisition(id);

                case Objects.StockRequisition.StockRequisitionType.Location2Location:
                    return new Objects.StockRequisitionMoveStockOrder(id);

                case Objects.StockRequisition.StockRequisitionType.Department:
                    return new Objects.StockRequisitionDepartmentOrder(id);

                case Objects.StockRequisition.StockRequisitionType.Personal:
                    return new Objects.StockRequisitionPersonalOrder(id);

                default:
                    return new Objects.StockRequisition(id);
            }
        }

        /// <summary>
        /// Creating a instance of a stock requisition by the type with specific id, reusing the given requisition when it already has the matching class.
        /// </summary>
        /// <param name="requisition">Existing stock requisition.</param>
        /// <param name="type">Type of the stock requisition.</param>
        /// <param name="id">Id of the stock requesition.</param>
        /// <returns>Instance of the stock requisition.</returns>
        public static Objects.StockRequisition CreateStockRequisition(Objects.StockRequisition requisition, Objects.StockRequisition.StockRequisitionType type, int id)
        {
            // The existing object is reused only when its runtime class passes the is test for the
            // mapped subclass, which also accepts classes derived from it. A null requisition
            // fails every is test, so a new object is built from the id. The id is not compared
            // with the reused object, so for type Department and a StockRequisitionDepartmentOrder
            // that has some other id, that same object comes back and the id argument is ignored.
            switch (type)
            {
                case Objects.StockRequisition.StockRequisitionType.WriteOff:
                    return (requisition is Objects.StockRequisitionWriteOff) ? requisition : new Objects.StockRequisitionWriteOff(id);

                case Objects.StockRequisition.StockRequisitionType.GoodsIntake:
                    return (requisition is Objects.StockRequisitionReceive) ? requisition : new Objects.StockRequisitionReceive(id);

                case Objects.StockRequisition.StockRequisitionType.PersonalReturn:
                    return (requisition is Objects.StockRequisitionPersonalReturn) ? requisition : new Objects.StockRequisitionPersonalReturn(id);

                case Objects.StockRequisition.StockRequisitionType.DepartmentReturn:
                    return (requisition is Objects.StockRequisitionDepartmentReturn) ? requisition : new Objects.StockRequisitionDepartmentReturn(id);

                // Unlike the other cases, these three types always get a new base-class object
                // built from the id, even when the passed requisition already exists; the default
                // branch does the same.
                case Objects.StockRequisition.StockRequisitionType.Location2External:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReceiving:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReturn:
                    return new Objects.StockRequisition(id);

                case Objects.StockRequisition.StockRequisitionType.Location2Location:
                    return (requisition is Objects.StockRequisitionMoveStockOrder) ? requisition : new Objects.StockRequisitionMoveStockOrder(id);

                case Objects.StockRequisition.StockRequisitionType.Department:
                    return (requisition is Objects.StockRequisitionDepartmentOrder) ? requisition : new Objects.StockRequisitionDepartmentOrder(id);

                case Objects.StockRequisition.StockRequisitionType.Personal:
                    return (requisition is Objects.StockRequisitionPersonalOrder) ? requisition : new Objects.StockRequisitionPersonalOrder(id);

                default:
                    return new Objects.StockRequisition(id);
            }
        }

        /// <summary>
        /// Creating a instance of a stock requisition by the type with the filter specified.
        /// </summary>
        /// <param name="type">Type of the stock requisition.</param>
        /// <param name="filter">Filter to determine if will have data from another datasource.</param>
        /// <param name="args">Arguments to the filter.</param>
        /// <returns>Instance of the stock requisition.</returns>
        public static Objects.StockRequisition CreateStockRequisition(Objects.StockRequisition.StockRequisitionType type, Objects.StockRequisition.Filter filter, params object[] args)
        {
            // The filter and args go to the constructor unchanged. Because args is a params array,
            // a call with no extra arguments passes an empty array rather than null.
            switch (type)
            {
                case Objects.StockRequisition.StockRequisitionType.WriteOff:
                    return new Objects.StockRequisitionWriteOff(filter, args);

                case Objects.StockRequisition.StockRequisitionType.GoodsIntake:
                    return new Objects.StockRequisitionReceive(filter, args);

                case Objects.StockRequisition.StockRequisitionType.PersonalReturn:
                    return new Objects.StockRequisitionPersonalReturn(filter, args);

                case Objects.StockRequisition.StockRequisitionType.DepartmentReturn:
                    return new Objects.StockRequisitionDepartmentReturn(filter, args);

                case Objects.StockRequisition.StockRequisitionType.Location2External:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReceiving:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReturn:
                    return new Objects.StockRequisition(filter, args);

                case Objects.StockRequisition.StockRequisitionType.Location2Location:
                    return new Objects.StockRequisitionMoveStockOrder(filter, args);

                case Objects.StockRequisition.StockRequisitionType.Department:
                    return new Objects.StockRequisitionDepartmentOrder(filter, args);

                case Objects.StockRequisition.StockRequisitionType.Personal:
                    return new Objects.StockRequisitionPersonalOrder(filter, args);

                default:
                    return new Objects.StockRequisition(filter, args);
            }
        }

        /// <summary>
        /// Creating a instance of a stock requisition of the class matching the type of the given requisition.
        /// </summary>
        /// <param name="requisition">Existing stock requisition.</param>
        /// <returns>Instance of the stock requisition.</returns>
        public static Objects.StockRequisition CreateStockRequisition(Objects.StockRequisition requisition)
        {
            // The branch is chosen by the Type the requisition already holds, not by a separate
            // argument, so a null requisition throws here before any case runs. For example, a
            // plain StockRequisition whose Type is Personal is passed to the
            // StockRequisitionPersonalOrder constructor, while one that is already a
            // StockRequisitionPersonalOrder comes back as the same object.
            switch (requisition.Type)
            {
                case Objects.StockRequisition.StockRequisitionType.WriteOff:
                    return (requisition is Objects.StockRequisitionWriteOff) ? requisition : new Objects.StockRequisitionWriteOff(requisition);

                case Objects.StockRequisition.StockRequisitionType.GoodsIntake:
                    return (requisition is Objects.StockRequisitionReceive) ? requisition : new Objects.StockRequisitionReceive(requisition);

                case Objects.StockRequisition.StockRequisitionType.PersonalReturn:
                    return (requisition is Objects.StockRequisitionPersonalReturn) ? requisition : new Objects.StockRequisitionPersonalReturn(requisition);

                case Objects.StockRequisition.StockRequisitionType.DepartmentReturn:
                    return (requisition is Objects.StockRequisitionDepartmentReturn) ? requisition : new Objects.StockRequisitionDepartmentReturn(requisition);

                // These types have no subclass, so the requisition comes back as it is, whatever
                // its runtime class; no new object is made.
                case Objects.StockRequisition.StockRequisitionType.Location2External:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReceiving:
                case Objects.StockRequisition.StockRequisitionType.PurchaseOrderReturn:
                    return requisition;

                case Objects.StockRequisition.StockRequisitionType.Location2Location:
                    return (requisition is Objects.StockRequisitionMoveStockOrder) ? requisition : new Objects.StockRequisitionMoveStockOrder(requisition);

                case Objects.StockRequisition.StockRequisitionType.Department:
                    return (requisition is Objects.StockRequisitionDepartmentOrder) ? requisition : new Objects.StockRequisitionDepartmentOrder(requisition);

                case Objects.StockRequisition.StockRequisitionType.Personal:
                    return (requisition is Objects.StockRequisitionPersonalOrder) ? requisition : new Objects.StockRequisitionPersonalOrder(requisition);

                // Unmatched Type values also return the input object itself rather than a new
                // base-class instance, which differs from the default branches of the other
                // overloads.
                default:
                    return requisition;
            }
        }
        #endregion Methods
    }
}
