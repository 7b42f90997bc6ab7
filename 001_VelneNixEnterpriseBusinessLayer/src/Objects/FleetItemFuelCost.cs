/*
 * Holds one fuel purchase of a vehicle as a persistent row, with card, licence, transaction,
 * product and amount fields, and turns one import row into a saved record. Import runs Validate
 * and then Save. Validate fills FleetItemId from the licence number when it is still 0, rejects a
 * negative quantity or cost, and copies the import's number from the first argument. Problems go
 * into a shared list of severity and message pairs. Only entries of severity Error keep the row
 * from being saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One fuel purchase of a vehicle, as read from a fuel card import.
    /// </summary>
    [Table("stockroom.FleetItemFuelCost")]
    public class FleetItemFuelCost : PersistentEntity, ISinglePrimaryKeyEntity, IImportable
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("CardNumber")]
        private string cardNumber;
        [Column("Cost")]
        private decimal cost;
        [Column("Description")]
        private string description;
        /// <summary>
        /// The cached vehicle has no Column attribute, so the stored link is fleetItemId, which the
        /// FleetItem setter keeps in step.
        /// </summary>
        private FleetItem fleetItem;
        [Column("FleetItemId")]
        private int fleetItemId;
        [Column("ImportNumber")]
        private string importNumber;
        [Column("InputType")]
        private FleetItemFuelCost.FuelCostInputType inputType;
        [Column("LicenseNumber")]
        private string licenseNumber;
        [Column("Location")]
        private string location;
        [Column("Odometer")]
        private decimal odometer;
        [Column("Price")]
        private decimal price;
        [Column("Product")]
        private string product;
        [Column("Quantity")]
        private decimal quantity;
        [Column("TransactionDate")]
        private DateTime transactionDate;
        [Column("TransactionId")]
        private string transactionId;
        [Column("TransactionTime")]
        private DateTime transactionTime;

        #endregion

        #region Constructors

        public FleetItemFuelCost()
        {
        }

        /// <summary>
        /// Only sets the key; every other field keeps its default until set.
        /// </summary>
        public FleetItemFuelCost(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Id has no setter, and within this class only the constructor taking an id sets it.
        /// </summary>
        public int Id => id;

        public string CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        public decimal Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public FleetItem FleetItem
        {
            get
            {
                // The vehicle object is built from the stored id only when nothing is cached and
                // the id is not 0. The getter calls no Load on it, and with id 0 it returns null.
                if (fleetItem == null && fleetItemId != 0)
                {
                    fleetItem = new FleetItem(fleetItemId);
                }

                return fleetItem;
            }
            set
            {
                // Setting null stores 0, so a later get returns null instead of rebuilding an
                // object.
                fleetItemId = value?.Id ?? 0;
                fleetItem = value;
            }
        }

        public int FleetItemId
        {
            get { return fleetItemId; }
            // Setting the id directly leaves any cached FleetItem as it is; set FleetItem instead
            // to change both together.
            set { fleetItemId = value; }
        }

        public string ImportNumber
        {
            get { return importNumber; }
            set { importNumber = value; }
        }

        public FleetItemFuelCost.FuelCostInputType InputType
        {
            get { return inputType; }
            set { inputType = value; }
        }

        public string LicenseNumber
        {
            get { return licenseNumber; }
            set { licenseNumber = value; }
        }

        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        public decimal Odometer
        {
            get { return odometer; }
            set { odometer = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        public string Product
        {
            get { return product; }
            set { product = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public DateTime TransactionDate
        {
            get { return transactionDate; }
            set { transactionDate = value; }
        }

        public string TransactionId
        {
            get { return transactionId; }
            set { transactionId = value; }
        }

        public DateTime TransactionTime
        {
            get { return transactionTime; }
            set { transactionTime = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Validates the row and saves it when no error was found.
        /// </summary>
        public void Import(ref IList<Tuple<ImportErrorSeverity, string>> importErrors, params object[] args)
        {
            // Validate may replace a null list through ref, so the Any check below never sees
            // null.
            Validate(ref importErrors, args);
            // The check covers the whole list, so Error entries already in it before this call
            // also stop the save; entries of any other severity do not.
            if (importErrors.Any(error => error.Item1 == ImportErrorSeverity.Error))
            {
                return;
            }

            // A failed Save adds an error naming the transaction instead of throwing, and the
            // import then returns normally.
            if (!Save())
            {
                importErrors.Add(Tuple.Create(ImportErrorSeverity.Error, string.Format(StaticProxy.Local.GetString("FleetImport", "FleetImport_SaveError_Message"), TransactionId)));
            }
        }

        /// <summary>
        /// Checks one imported fuel row: the vehicle must be found by its licence number, and the
        /// quantity and cost must not be negative. The first argument, when given, is the import's
        /// number.
        /// </summary>
        public void Validate(ref IList<Tuple<ImportErrorSeverity, string>> validationErrors, params object[] args)
        {
            if (validationErrors == null)
            {
                validationErrors = new List<Tuple<ImportErrorSeverity, string>>();
            }

            // The lookup runs only when no vehicle is set yet, so an id set before the import is
            // kept and the licence number is not checked against it.
            if (FleetItemId == 0)
            {
                var fleetItems = new FleetItemCollection(FleetItemCollection.Filter.ByLicenseNumber, LicenseNumber);
                // When several vehicles share the licence number, the first loaded one is taken. A
                // failed Load and an empty result both give the not-found error.
                if (fleetItems.Load() && fleetItems.Count > 0)
                {
                    FleetItemId = fleetItems[0].Id;
                }
                else
                {
                    validationErrors.Add(Tuple.Create(ImportErrorSeverity.Error, string.Format(StaticProxy.Local.GetString("FleetImport", "FleetImport_VehicleNotFound_Message"), LicenseNumber)));
                }
            }

            // Zero is accepted and only values below 0 fail. Price and Odometer are not checked
            // here.
            if (Quantity < 0 || Cost < 0)
            {
                validationErrors.Add(Tuple.Create(ImportErrorSeverity.Error, string.Format(StaticProxy.Local.GetString("FleetImport", "FleetImport_NegativeValue_Message"), TransactionId)));
            }

            // This runs even when errors were added above. Example: args {42} sets ImportNumber to
            // "42", while no args or a null first argument leaves it unchanged.
            if (args != null && args.Length > 0 && args[0] != null)
            {
                ImportNumber = args[0].ToString();
            }
        }

        #endregion

        /// <summary>
        /// Values start at 1, so the default 0 of a new object's inputType field matches neither
        /// member until it is set.
        /// </summary>
        public enum FuelCostInputType
        {
            Import = 1,
            Manual = 2
        }
    }
}
