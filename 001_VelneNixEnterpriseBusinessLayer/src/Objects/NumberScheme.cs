using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// How the numbers of one kind of document are made: prefix, optional company and department
    /// codes, the running value padded with zeros to Padding digits, and suffix. For example
    /// prefix "PO-", padding 5, value 42 and suffix "/A" give "PO-00042/A".
    /// </summary>
    [Table("NumberScheme")]
    public class NumberScheme : ShAuditBase, ISinglePrimaryKeyEntity
    {
        private const string BY_TABLE_NAME = "ByTableName";
        private const string NOT_COMPLEX_NUMBER_SCHEME = "NotComplexNumberScheme";
        private const string ALL_VALID = "AllValid";
        private const string FILTER_TABLE_NAME = "TableName";
        private const string FILTER_COMPANY_ID = "CompanyId";
        private const string COMPANY_CODE_PLACEHOLDER = "{CompanyCode}";
        private const string DEPARTMENT_CODE_PLACEHOLDER = "{DepartmentCode}";

        /// <summary>
        /// The numbers match the service layer's filter, which is cast to this one.
        /// </summary>
        public enum Filter
        {
            ByTableName = 0,
            NotComplexNumberScheme = 1,
            AllValid = 2
        }

        /// <summary>
        /// Stored in the Type column; the numbers match the service layer's SchemeType.
        /// </summary>
        public enum SchemeType
        {
            Requisition = 0,
            Order = 1,
            StockRequisition = 2,
            AssetAssignment = 3,
            SRGroup = 4,
            FleetAssignment = 5,
            FleetImport = 6,
            AssetImport = 7,
            Shipment = 8,
            PurchaseOrderReceiving = 9,
            PurchaseOrderReturn = 10,
            Requesting = 11
        }

        public enum ValidationResult
        {
            NoPermissions = 0,
            CodeNotUnique = 1,
            Error = 2,
            Success = 3
        }

        [Key]
        [Column("Id")]
        private int id;

        [Column("Type")]
        private SchemeType type;

        [Column("TableName")]
        private string tableName;

        [Column("Prefix")]
        private string prefix;

        [Column("Suffix")]
        private string suffix;

        [Column("StartValue")]
        private decimal startValue;

        [Column("CurrentValue")]
        private decimal currentValue;

        [Column("Padding")]
        private decimal padding;

        [Column("IsCompanyCodeIncluded")]
        private bool isCompanyCodeIncluded;

        [Column("IsDepartmentCodeIncluded")]
        private bool isDepartmentCodeIncluded;

        [Column("IsActive")]
        private bool isActive = true;

        [Column("IsDeleted")]
        private bool isDeleted;

        [Column("CompanyId")]
        private int? companyId;

        [VirtualColumn("CompanyName")]
        private string companyName;

        private Company company;

        private Filter filter;
        private object[] args;

        public NumberScheme()
        {
        }

        public NumberScheme(int id)
        {
            this.id = id;
        }

        public NumberScheme(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public int Id { get { return id; } }
        public SchemeType Type { get { return type; } set { type = value; } }
        /// <summary>
        /// The table of the documents numbered by this scheme; without one, those of its type in every table.
        /// </summary>
        public string TableName { get { return tableName; } set { tableName = value; } }
        public string Prefix { get { return prefix; } set { prefix = value; } }
        public string Suffix { get { return suffix; } set { suffix = value; } }
        public decimal StartValue { get { return startValue; } set { startValue = value; } }
        public decimal CurrentValue { get { return currentValue; } set { currentValue = value; } }
        public decimal Padding { get { return padding; } set { padding = value; } }
        public bool IsCompanyCodeIncluded { get { return isCompanyCodeIncluded; } set { isCompanyCodeIncluded = value; } }
        public bool IsDepartmentCodeIncluded { get { return isDepartmentCodeIncluded; } set { isDepartmentCodeIncluded = value; } }
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        public bool IsDeleted { get { return isDeleted; } set { isDeleted = value; } }
        public int? CompanyId { get { return companyId; } set { companyId = value; } }
        public string CompanyName { get { return companyName; } set { companyName = value; } }

        public Company Company
        {
            get
            {
                if (company == null && companyId.HasValue)
                {
                    company = new Company(companyId.Value);
                    company.Load();
                }
                return company;
            }
            set
            {
                company = value;
                companyId = value?.Id;
            }
        }

        /// <summary>
        /// What the numbers look like, with placeholders for the codes, starting from the next
        /// value.
        /// </summary>
        public string NumberSchemeTemplate
        {
            get { return FormatNumber(NextValue, COMPANY_CODE_PLACEHOLDER, DEPARTMENT_CODE_PLACEHOLDER); }
        }

        /// <summary>
        /// The value the next number gets: one past the current value, but never below the start
        /// value.
        /// </summary>
        public decimal NextValue
        {
            get { return Math.Max(CurrentValue + 1, StartValue); }
        }

        /// <summary>
        /// Builds a number from the parts of this scheme; the codes are left out when the scheme
        /// does not include them.
        /// </summary>
        public string FormatNumber(decimal value, string companyCode, string departmentCode)
        {
            string number = decimal.Truncate(value).ToString(CultureInfo.InvariantCulture).PadLeft((int)Padding, '0');
            return string.Concat(
                Prefix,
                IsCompanyCodeIncluded ? companyCode : null,
                IsDepartmentCodeIncluded ? departmentCode : null,
                number,
                Suffix);
        }

        /// <summary>
        /// Takes the next value of the scheme, stores it as the current value and returns the
        /// number made from it; null when the scheme can't be updated.
        /// </summary>
        public string GenerateNumber(string companyCode, string departmentCode)
        {
            decimal value = NextValue;
            CurrentValue = value;
            if (!base.Update())
                return null;
            return FormatNumber(value, companyCode, departmentCode);
        }

        /// <summary>
        /// The valid scheme of that type for the documents of the table (or of every table) and the
        /// company, or else the one shared by all companies; null when there is none.
        /// </summary>
        public static NumberScheme GetScheme(string tableName, SchemeType type, int? companyId)
        {
            var schemes = new NumberSchemeCollection(NumberSchemeCollection.Filter.ByTableName, tableName, companyId);
            if (!schemes.Load())
                return null;
            var ofType = schemes.Where(s => s.Type == type && s.IsActive && !s.IsDeleted).ToList();
            return ofType.FirstOrDefault(s => companyId.HasValue && s.CompanyId == companyId)
                   ?? ofType.FirstOrDefault(s => !s.CompanyId.HasValue);
        }

        public override bool Load()
        {
            if (id != 0)
                return base.Load();

            switch (filter)
            {
                case Filter.ByTableName:
                    if (args == null || args.Length != 2)
                        throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_TABLE_NAME,
                        new KeyValuePair<string, object>(FILTER_TABLE_NAME, args[0]),
                        new KeyValuePair<string, object>(FILTER_COMPANY_ID, args[1]));
                case Filter.NotComplexNumberScheme:
                    return Load(NOT_COMPLEX_NUMBER_SCHEME);
                case Filter.AllValid:
                    return Load(ALL_VALID);
            }
            return false;
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User user = (User)User.CurrentUser;
            if (!user.IsSystem && !user.IsAdmin)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }
            if (!IsUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_CodeNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }
            if (CurrentValue < StartValue - 1)
                CurrentValue = StartValue - 1;
            if (!Save())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_AddError_Message"));
                return ValidationResult.Error;
            }
            return ValidationResult.Success;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            User user = (User)User.CurrentUser;
            if (!user.IsSystem && !user.IsAdmin)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }
            if (!IsUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_CodeNotUnique_Message"));
                return ValidationResult.CodeNotUnique;
            }
            if (!base.Update())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "NumberScheme_EditError_Message"));
                return ValidationResult.Error;
            }
            return ValidationResult.Success;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            IsDeleted = true;
            IsActive = false;
            return Update(out validationMessages);
        }

        /// <summary>
        /// No other valid scheme may share this one's prefix and suffix.
        /// </summary>
        private bool IsUnique()
        {
            var sameParts = new NumberSchemeCollection(NumberSchemeCollection.Filter.ByPrefixAndSuffix, Prefix, Suffix, Id);
            return !sameParts.Load() || !sameParts.Any(s => s.Id != Id && !s.IsDeleted);
        }
    }
}
