/*
 * Wraps the business-layer StockItemInstanceInfo, which holds details for one stock item instance:
 * identifier, expiration and service dates, free text, booking, location section, owner department
 * and operator. Quantity, batch, location, names and availability flags are read-only here. There
 * is no create method. Changes are saved through Update, which passes a changes string along to
 * the entity. Implicit conversions work both ways, and stock permission checks go to the entity.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Data.Common;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
	public class SlStockItemInstanceInfo : SlObject<StockItemInstanceInfo>
	{
		public enum ValidationResult
		{
			NoPermission = 0,
			Error = 1,
			Success = 2
		}

		public int Id => Target.Id;

		public string Identifier
		{
			get { return Target.Identifier; }
			set { Target.Identifier = value ; }
		}

		public DateTime? ExpirationDate
		{
			get { return Target.ExpirationDate; }
			set { Target.ExpirationDate = value ; }
		}

		public DateTime? ServiceDate
		{
			get { return Target.ServiceDate; }
			set { Target.ServiceDate = value ; }
		}

		public string Information
		{
			get { return Target.Information; }
			set { Target.Information = value ; }
		}

		/// <summary>
		/// Read-only here, so quantity cannot be changed through this wrapper.
		/// </summary>
		public decimal Quantity => Target.Quantity ;

        public bool Booked
        {
            get { return Target.Booked; }
            set { Target.Booked = value; }
        }

		public int? LocationSectionId
		{
			get { return Target.LocationSectionId; }
			set { Target.LocationSectionId = value ; }
		}

		public int? StockItemBatchId => Target.StockItemBatchId ;

        public int? OwnerDepartmentId
        {
            get { return Target.OwnerDepartmentId; }
            set { Target.OwnerDepartmentId = value; }
        }

        public int? OperatorUserId
        {
            get { return Target.OperatorUserId; }
            set { Target.OperatorUserId = value; }
        }

		public string OwnerDepartmentName => Target.OwnerDepartmentName ;

		public string OperatorUserName => Target.OperatorUserName ;

        /// <summary>
        /// IsOwnerAvailable, IsAssignmentAvailable and IsOperatorAvailable are computed by the
        /// entity. Nothing here ties them to OwnerDepartmentId or OperatorUserId.
        /// </summary>
        public bool IsOwnerAvailable => Target.IsOwnerAvailable ;

        public bool IsAssignmentAvailable => Target.IsAssignmentAvailable ;


        public bool IsOperatorAvailable => Target.IsOperatorAvailable ;

		public int? LocationId => Target.LocationId  ;

		public SlStockItemInstanceInfo() : base()
		{
		}

		public SlStockItemInstanceInfo(int id): base(id)
		{
        }

		public SlStockItemInstanceInfo(StockItemInstanceInfo stockItemInstanceInfo) : base(stockItemInstanceInfo)
		{
		}

		/// <summary>
		/// changes is passed through unchanged, and the entity's result is converted with
		/// EnumMap.ByName. The messages list is the one the entity returns.
		/// </summary>
		public SlStockItemInstanceInfo.ValidationResult Update(string changes, out List<string> validationMessages)
		{
			return EnumMap.ByName<ValidationResult>(Target.Update(changes, out validationMessages));
		}

		public static implicit operator StockItemInstanceInfo(SlStockItemInstanceInfo slObject)
		{
            if ((object)slObject == null)
                return null;

            return slObject.Target ;
        }

		/// <summary>
		/// Each conversion creates a new wrapper, and a null entity converts to null.
		/// </summary>
		public static implicit operator SlStockItemInstanceInfo(StockItemInstanceInfo blObject)
		{
            if ((object)blObject == null)
                return null;

            return new SlStockItemInstanceInfo(blObject) ;
        }

        public bool CanViewStock()
        {
            return Target.CanViewStock();
        }

        public bool CanUpdateStock()
        {
            return Target.CanUpdateStock();
        }
    }
}
