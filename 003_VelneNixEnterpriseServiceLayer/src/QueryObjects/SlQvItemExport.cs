/*
 * Presents a business-layer item export row to the service layer as properties for an export tied
 * to the Item report entity. Most getters pass Target values straight through. The *ToString
 * companions do more: they turn booleans into localized text through ToLocalizedString and format
 * the supplier price with a per-instance decimal format. They also convert the nullable audit
 * timestamps from UTC into a default time zone and format them with the CSV date format, giving an
 * empty string when a nullable value is missing. GetExportableAttributes takes its attribute list
 * from a fresh item object, and the implicit operators convert between wrapper and business
 * object.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
  [EntityRelatedTo(ReportEntityType.Item)]
  public class SlQvItemExport : SlObject<BusinessLayer.QueryObjects.QvItemExport>
  {
    [Invisible]
    public Int32 Id
    {
      get
      {
        return Target.Id;
      }
    }

    public String Name
    {
      get
      {
        return Target.Name;
      }
    }

    public String Description
    {
      get
      {
        return Target.Description;
      }
    }

    [Invisible]
    public Boolean IsActive
    {
      get
      {
        return Target.IsActive;
      }
    }

    [Invisible]
    public Boolean IsDeleted
    {
      get
      {
        return Target.IsDeleted;
      }
    }

    [Invisible]
    public Boolean SageImported
    {
      get
      {
        return Target.SageImported;
      }
    }

    [Invisible]
    public Boolean UseAssigneeLocation
    {
      get
      {
        return Target.UseAssigneeLocation;
      }
    }

    public String CategoryName
    {
      get
      {
        return Target.CategoryName;
      }
    }

    /// <summary>
    /// Exposes Target.CategoryCode under the name ItemCategoryCode; the property names on the two
    /// sides differ here.
    /// </summary>
    public String ItemCategoryCode
    {
      get
      {
        return Target.CategoryCode;
      }
    }

    public String MasterCategoryName
    {
      get
      {
        return Target.MasterCategoryName;
      }
    }

    public String MasterCategoryCode
    {
      get
      {
        return Target.MasterCategoryCode;
      }
    }

    public String GeneralLedgerDescription
    {
      get
      {
        return Target.GeneralLedgerDescription;
      }
    }

    public String MakerName
    {
      get
      {
        return Target.MakerName;
      }
    }

    public String GLCodeName
    {
      get
      {
        return Target.GLCodeName;
      }
    }

    public String SupplierName
    {
      get
      {
        return Target.SupplierName;
      }
    }

    /// <summary>
    /// Reads Target.SupplierDefaultCode, not a member named SupplierCode, so this column carries
    /// the supplier's default code.
    /// </summary>
    public String SupplierCode
    {
      get
      {
        return Target.SupplierDefaultCode;
      }
    }

    public String SupplierAddress
    {
      get
      {
        return Target.SupplierAddress;
      }
    }

    public String SupplierPhone
    {
      get
      {
        return Target.SupplierPhone;
      }
    }

    public String SupplierEmail
    {
      get
      {
        return Target.SupplierEmail;
      }
    }

    [Invisible]
    public String SupplierFax
    {
      get
      {
        return Target.SupplierFax;
      }
    }

    public String SupplierContactName
    {
      get
      {
        return Target.SupplierContactName;
      }
    }

    public String SupplierContactEmail
    {
      get
      {
        return Target.SupplierContactEmail;
      }
    }

    public String SupplierContactPhone
    {
      get
      {
        return Target.SupplierContactPhone;
      }
    }

    public String SupplierComment
    {
      get
      {
        return Target.SupplierComment;
      }
    }
    /// <summary>
    /// Nullable and passed through as is, without the empty-string fallback that the string
    /// companions apply.
    /// </summary>
    [Invisible]
    public Int32? SupplierCurrencyCode
    {
      get
      {
        return Target.SupplierCurrencyCode;
      }
    }

    public String CurrencySymbol
    {
      get
      {
        return Target.CurrencySymbol;
      }
    }

    public String CurrencyThreeLetterCode
    {
      get
      {
        return Target.CurrencyThreeLetterCode;
      }
    }

    public String CurrencyName
    {
      get
      {
        return Target.CurrencyName;
      }
    }

    public String SupplierItemCode
    {
      get
      {
        return Target.SupplierItemCode;
      }
    }

    public String SupplierItemDescription
    {
      get
      {
        return Target.SupplierItemDescription;
      }
    }

    public String TaxCode
    {
      get
      {
        return Target.TaxCode;
      }
    }

    [Invisible]
    public Decimal SupplierItemPrice
    {
      get
      {
        return Target.SupplierItemPrice;
      }
    }

    /// <summary>
    /// Maps to Target.SupplierItemUOM under a longer name.
    /// </summary>
    public String SupplierItemUnitOfMeasure
    {
      get
      {
        return Target.SupplierItemUOM;
      }
    }

    [Invisible]
    public Int32? SupplierItemDistributionSize
    {
      get
      {
        return Target.SupplierItemDistributionSize;
      }
    }

    /// <summary>
    /// Turns the nullable size into text: null becomes an empty string and 24 becomes "24", so this
    /// value is never null.
    /// </summary>
    [Invisible]
    public String SupplierItemDistributionSizeToString
    {
      get
      {
        return Target.SupplierItemDistributionSize.HasValue ? Target.SupplierItemDistributionSize.Value.ToString() : String.Empty;
      }
    }

    [Invisible]
    public Boolean IsPurchasable
    {
      get
      {
        return Target.IsPurchasable;
      }
    }

    [Invisible]
    public Boolean IsStockable
    {
      get
      {
        return Target.IsStockable;
      }
    }

    [Invisible]
    public Boolean IsAsset
    {
      get
      {
        return Target.IsAsset;
      }
    }

    [Invisible]
    public Boolean IsVehicle
    {
      get
      {
        return Target.IsVehicle;
      }
    }

    /// <summary>
    /// Each boolean flag has a string twin that renders through ToLocalizedString, so the raw bool
    /// stays available for logic and the text is used for output.
    /// </summary>
    [Invisible]
    public String IsPurchasableToString
    {
      get
      {
        return Target.IsPurchasable.ToLocalizedString();
      }
    }

    [Invisible]
    public String IsStockableToString
    {
      get
      {
        return Target.IsStockable.ToLocalizedString();
      }
    }

    [Invisible]
    public String IsAssetToString
    {
      get
      {
        return Target.IsAsset.ToLocalizedString();
      }
    }

    [Invisible]
    public String IsVehicleToString
    {
      get
      {
        return Target.IsVehicle.ToLocalizedString();
      }
    }

    public String IsActiveToString
    {
      get
      {
        return Target.IsActive.ToLocalizedString();
      }
    }

    public String IsDeletedToString
    {
      get
      {
        return Target.IsDeleted.ToLocalizedString();
      }
    }

    [Invisible]
    public String UseAssigneeLocationToString
    {
      get
      {
        return Target.UseAssigneeLocation.ToLocalizedString();
      }
    }

    /// <summary>
    /// Unlike the parameterless formatting calls in the order approval row, this passes
    /// decimalFormat, so unit prices can use their own configured pattern.
    /// </summary>
    public String SupplierItemPriceToString
    {
      get
      {
        return Target.SupplierItemPrice.ConvertToFormatedNumberAtViewPage(decimalFormat);
      }
    }

    /// <summary>
    /// Chosen once per instance by the field initializer, which runs before either constructor
    /// body. UnitPriceDecimalFormat is used unless it is null or empty, in which case DecimalFormat
    /// is used. For example, an empty unit-price setting falls back to the general decimal format.
    /// Configuration changes made after construction do not affect an existing wrapper.
    /// </summary>
    private String decimalFormat = String.IsNullOrEmpty(ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat) ? ShConfigurationManager.Instance.Formatting.DecimalFormat : ShConfigurationManager.Instance.Formatting.UnitPriceDecimalFormat;

    public String RemoveDetailsPerSupplier
    {
      get
      {
        return Target.RemoveDetailsPerSupplier;
      }
    }

    public String CompanyCode
    {
      get
      {
        return Target.CompanyCode;
      }
    }

    /// <summary>
    /// CreatedBy and ModifiedBy are numeric ids; CreatedByName and ModifiedByName carry the
    /// readable names.
    /// </summary>
    [Invisible]
    public Int32 CreatedBy
    {
      get
      {
        return Target.CreatedBy;
      }
    }

    [Invisible]
    public Int32 ModifiedBy
    {
      get
      {
        return Target.ModifiedBy;
      }
    }

    /// <summary>
    /// A null value yields an empty string. Otherwise the stored value is treated as UTC and
    /// shifted into PcStaticProxy.DefaultTimeZone before formatting with CsvTableDateFormat; for a
    /// zone two hours ahead, a stored 10:00 becomes 12:00. A value whose Kind is Local makes
    /// ConvertTimeFromUtc throw an ArgumentException.
    /// </summary>
    public String CreatedOnToString
    {
      get
      {
        return Target.CreatedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.CreatedOn.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty;
      }
    }

    /// <summary>
    /// Uses the same conversion and formatting as CreatedOnToString; keep the two in step when
    /// changing either.
    /// </summary>
    public String ModifiedOnToString
    {
      get
      {
        return Target.ModifiedOn.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(Target.ModifiedOn.Value, PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.CsvTableDateFormat) : String.Empty;
      }
    }

    public String ModifiedByName
    {
      get
      {
        return Target.ModifiedByName;
      }
    }

    public String CreatedByName
    {
      get
      {
        return Target.CreatedByName;
      }
    }

    /// <summary>
    /// ExpAttribute1 to ExpAttribute10 are passed through unchanged as strings.
    /// </summary>
    public String ExpAttribute1
    {
      get
      {
        return Target.ExpAttribute1;
      }
    }

    public String ExpAttribute2
    {
      get
      {
        return Target.ExpAttribute2;
      }
    }

    public String ExpAttribute3
    {
      get
      {
        return Target.ExpAttribute3;
      }
    }

    public String ExpAttribute4
    {
      get
      {
        return Target.ExpAttribute4;
      }
    }

    public String ExpAttribute5
    {
      get
      {
        return Target.ExpAttribute5;
      }
    }

    public String ExpAttribute6
    {
      get
      {
        return Target.ExpAttribute6;
      }
    }

    public String ExpAttribute7
    {
      get
      {
        return Target.ExpAttribute7;
      }
    }

    public String ExpAttribute8
    {
      get
      {
        return Target.ExpAttribute8;
      }
    }

    public String ExpAttribute9
    {
      get
      {
        return Target.ExpAttribute9;
      }
    }

    public String ExpAttribute10
    {
      get
      {
        return Target.ExpAttribute10;
      }
    }

    public SlQvItemExport()
    { }

    public SlQvItemExport(BusinessLayer.QueryObjects.QvItemExport qvItemExport) : base(qvItemExport)
    { }

    /// <summary>
    /// Unwrapping returns the wrapped Target itself, or null for a null wrapper.
    /// </summary>
    public static implicit operator BusinessLayer.QueryObjects.QvItemExport(SlQvItemExport slqvItemExport)
    {
      return slqvItemExport == null ? null : slqvItemExport.Target;
    }

    /// <summary>
    /// A null business object yields null. Otherwise a new wrapper is built, which also runs the
    /// decimalFormat initializer and so reads the configuration.
    /// </summary>
    public static implicit operator SlQvItemExport(BusinessLayer.QueryObjects.QvItemExport qvItemExport)
    {
      return qvItemExport == null ? null : new SlQvItemExport(qvItemExport);
    }

    /// <summary>
    /// Builds a new, empty SlItem and returns its exportable attributes, so the result comes from
    /// that item type and not from this row's values. Each call allocates a new item object.
    /// </summary>
    public IEnumerable<ShSlAttribute> GetExportableAttributes()
    {
      var itm = new Objects.SlItem();

      return itm.GetExportableAttributes();
    }
  }
}
