/*
 * Exposes one record named qvGoodsInwardsWithItems with QvGoodsInwards's order, supplier,
 * department, company and delivery columns, plus item columns: description, code, price, quantity,
 * received quantity, unit of measure and the item's charge-to name. Fields are private, bound by
 * VirtualColumnAttribute names, assigned by no code here, and each is read through a getter-only
 * property. Compared with QvGoodsInwards, it drops the conversion rate, the comments and the
 * single AuthorizedBy string, and takes authorizer first and last names instead. It overrides no
 * Load and keeps no filter.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvGoodsInwardsWithItems")]
    public class QvGoodsInwardsWithItems : VolatileEntity
    {
        #region Private Instance Columns

        /// <summary>
        /// The attribute strings carry the column names; most match QvGoodsInwards exactly but some
        /// do not, so check each one when copying between the two classes.
        /// </summary>
        [VirtualColumnAttribute("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;

        [VirtualColumnAttribute("Po_No")]
        private string orderNumber;

        [VirtualColumnAttribute("Pr_No")]
        private string requisitionNumber;

        [VirtualColumnAttribute("Status")]
        private PurchaseRequestOrder.PurchaseOrderStatus status;

        [VirtualColumnAttribute("ThreeLetterCode")]
        private string currrencyThreeLetterCode;

        [VirtualColumnAttribute("Currency_Symbol")]
        private string currencySymbol;

        [VirtualColumnAttribute("Currency_Name")]
        private string currencyName;

        [VirtualColumnAttribute("Supplier_Name")]
        private string supplierName;

        [VirtualColumnAttribute("Supplier_Code")]
        private string supplierCode;

        [VirtualColumnAttribute("Supplier_Phone")]
        private string supplierPhone;

        [VirtualColumnAttribute("Supplier_Address")]
        private string supplierAddress;

        [VirtualColumnAttribute("Supplier_Email")]
        private string supplierEmail;

        [VirtualColumnAttribute("Supplier_Contact_Name")]
        private string supplierContactName;

        [VirtualColumnAttribute("Supplier_Contact_Email")]
        private string supplierContactEmail;

        [VirtualColumnAttribute("Supplier_Contact_Phone")]
        private string supplierContactPhone;

        [VirtualColumnAttribute("Supplier_Comment")]
        private string supplierComment;

        [VirtualColumnAttribute("Supplier_FAO")]
        private string supplierFAO;

        [VirtualColumnAttribute("Department_name")]
        private string departmentName;

        [VirtualColumnAttribute("Department_Code")]
        private string departmentCode;

        [VirtualColumnAttribute("Department_Location")]
        private string departmentLocation;

        [VirtualColumnAttribute("Company_Code")]
        private string companyCode;

        [VirtualColumnAttribute("Company_Name")]
        private string companyName;

        [VirtualColumnAttribute("Company_Address")]
        private string companyAddress;

        [VirtualColumnAttribute("Company_Phone")]
        private string companyPhone;

        [VirtualColumnAttribute("Company_Email")]
        private string companyEmail;

        /// <summary>
        /// Non-nullable, so an unassigned value reads as DateTime.MinValue; the property name adds
        /// an s, as CompanyStartsOfFinancialYear.
        /// </summary>
        [VirtualColumnAttribute("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;

        /// <summary>
        /// Item_ChargeToName feeds ChargeTo, while Charge_Name further down feeds ChargeName; these
        /// are separate columns with separate properties.
        /// </summary>
        [VirtualColumnAttribute("Item_ChargeToName")]
        private string chargeTo;

        [VirtualColumnAttribute("RequestedBy")]
        private string requestedBy;

        /// <summary>
        /// The authorizer arrives as two columns, so callers wanting one name must join
        /// AuthorizedByFirstName and AuthorizedByLastName themselves.
        /// </summary>
        [VirtualColumnAttribute("Authorized_First_Name")]
        private string authorizedByFirstName;

        [VirtualColumnAttribute("Authorized_Last_Name")]
        private string authorizedByLastName;

        [VirtualColumnAttribute("Delivery_Name")]
        private string deliveryName;

        /// <summary>
        /// This column is DeliveryAddress with no underscore, whereas QvGoodsInwards binds
        /// Delivery_Address.
        /// </summary>
        [VirtualColumnAttribute("DeliveryAddress")]
        private string deliveryAddress;

        [VirtualColumnAttribute("Delivery_Phone")]
        private string deliveryPhone;

        /// <summary>
        /// Non-nullable; if unassigned, it reads as DateTime.MinValue, unlike
        /// ConfirmedDeliveryDate, which stays null.
        /// </summary>
        [VirtualColumnAttribute("Delivery_Date")]
        private DateTime deliveryDate;

        [VirtualColumnAttribute("Item_Description")]
        private string itemDescription;

        [VirtualColumnAttribute("Item_Code")]
        private string itemCode;

        /// <summary>
        /// Quantity, price and received quantity are all decimal, and no product of them is kept
        /// here; a caller multiplying ItemQuantity 3 by ItemPrice 2.50 gets 7.50.
        /// </summary>
        [VirtualColumnAttribute("ItemQuantity")]
        private decimal itemQuantity;

        [VirtualColumnAttribute("Item_Price")]
        private decimal itemPrice;

        [VirtualColumnAttribute("ItemQuantityReceived")]
        private decimal itemQuantityReceived;

        /// <summary>
        /// Bound to Delivery_Name, the same column as deliveryName above, so Recipient and
        /// DeliveryName both carry that column.
        /// </summary>
        [VirtualColumnAttribute("Delivery_Name")]
        private string recipient;

        [VirtualColumnAttribute("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;

        [VirtualColumnAttribute("DeliveryLocation")]
        private string deliveryLocation;

        [VirtualColumnAttribute("Charge_Name")]
        private string chargeToName;

        [VirtualColumnAttribute("ChargeDescription")]
        private string chargeToDescription;

        /// <summary>
        /// BudgetMonth is a string, not a date, in both goods-inwards classes, so it must be parsed
        /// before it can be compared as a DateTime.
        /// </summary>
        [VirtualColumnAttribute("BudgetMonth")]
        private string budgetMonth;

        /// <summary>
        /// The only nullable field in this class, so a missing value reads as null.
        /// </summary>
        [VirtualColumnAttribute("ConfirmedDeliveryDate")]
        private DateTime? confirmedDeliveryDate;

        #endregion Private Instance Columns

        #region Public Properties

        public int PurchaseRequestOrderId { get { return purchaseRequestOrderId; } }

        public string OrderNumber { get { return orderNumber; } }

        public string RequisitionNumber { get { return requisitionNumber; } }

        public PurchaseRequestOrder.PurchaseOrderStatus Status { get { return status; } }

        public string CurrencySymbol { get { return currencySymbol; } }

        public string CurrencyThreeLetterCode { get { return currrencyThreeLetterCode; } }

        public string CurrencyName { get { return currencyName; } }

        public string SupplierName { get { return supplierName; } }

        public string SupplierCode { get { return supplierCode; } }

        public string SupplierPhone { get { return supplierPhone; } }

        public string SupplierAddress { get { return supplierAddress; } }

        public string SupplierEmail { get { return supplierEmail; } }
        
        public string SupplierContactName { get { return supplierContactName; } }

        public string SupplierContactEmail { get { return supplierContactEmail; } }

        public string SupplierContactPhone { get { return supplierContactPhone; } }

        public string SupplierComment { get { return supplierComment; } }

        public string SupplierFAO { get { return supplierFAO; } }

        public string DepartmentName { get { return departmentName; } }

        public string DepartmentLocation { get { return departmentLocation; } }

        public string DepartmentCode { get { return departmentCode; } }

        public string CompanyCode { get { return companyCode; } }
        
        public string CompanyName { get { return companyName; } }
        
        public string CompanyAddress { get { return companyAddress; } }

        public string CompanyPhone { get { return companyPhone; } }

        public string CompanyEmail { get { return companyEmail; } }

        public DateTime CompanyStartsOfFinancialYear { get { return companyStartOfFinancialYear; } }

        public string ChargeTo { get { return chargeTo; } }

        public string RequestedBy { get { return requestedBy; } }

        public DateTime DeliveryDate { get { return deliveryDate; } }

        public string DeliveryName { get { return deliveryName; } }

        public string DeliveryAddress { get { return deliveryAddress; } }        

        public string DeliveryPhone { get { return deliveryPhone; } }
        
        public string ItemDescription { get { return itemDescription; } }

        public string ItemCode { get { return itemCode; } }

        public decimal ItemQuantity { get { return itemQuantity; } }

        public decimal ItemPrice { get { return itemPrice; } }

        public decimal ItemQuantityReceived { get { return itemQuantityReceived; } }

        public string Recipient { get { return recipient; } }

        public string ItemUnitOfMeasure { get { return itemUnitOfMeasure; } }

        public string DeliveryLocation { get { return deliveryLocation; } }

        public string ChargeName { get { return chargeToName; } }

        public string ChargeDescription { get { return chargeToDescription; } }

        public string AuthorizedByFirstName { get { return authorizedByFirstName; } }

        public string AuthorizedByLastName { get { return authorizedByLastName; } }

        /// <summary>
        /// Bound to no column and set by no code here; callers fill it in.
        /// </summary>
        public string ViewLink { get; set; }

        public string BudgetMonth { get { return budgetMonth; } }

        public DateTime? ConfirmedDeliveryDate { get { return confirmedDeliveryDate; } }

        #endregion  Public Properties

        #region Public Constructor

        /// <summary>
        /// Leaves every field at its type default: null strings, zero ids and decimals,
        /// DateTime.MinValue for the non-nullable dates, and the enum's zero value for status.
        /// </summary>
        public QvGoodsInwardsWithItems()
        {
            
        }

        #endregion

    }
}
