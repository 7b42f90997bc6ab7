/*
 * Represents an invoice line with no purchase order. Save validates a new line, fills in the
 * default unit of measure and saves it, while a line with a non-zero InvoicePosition is updated
 * directly.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public class InvoiceItemWithoutPO : InvoiceItem
    {
        #region Properties
        public override ShAttributeContainerDefinition ContainerDefinition
        {
            get
            {
                // Uses the base type's name, so for an instance of this class the attribute
                // container is the one registered for InvoiceItem.
                return AttributeManager.ContainerManager.GetContainerByType( GetType().BaseType.FullName );
            }
        }
        #endregion

        #region Constructors
        public InvoiceItemWithoutPO()
        {
        }

        public InvoiceItemWithoutPO( int invoiceId, int position ) : this()
        {
            InvoiceId = invoiceId;
            Id = position;
        }
        #endregion

        #region Methods
        public override Boolean Save( out List<String> validationMessages )
        {
            validationMessages = new List<string>();

            // Existing lines skip validation and defaulting, and validationMessages then stays
            // empty.
            if( InvoicePosition != 0 )
                return Update();
            else if( IsValid( out validationMessages ) == false )
                return false;
            else
            {
                // UnitOfMeasureId and the unit symbol are each taken from the default unit of
                // measure on their own, so one set value is kept.
                if( UnitOfMeasureId == 0 )
                {
                    UnitOfMeasureId = VelneNix.Enterprise.BusinessLayer.Objects.UnitOfMeasure.DefaultUnitOfMeasure.Id;
                }
                
                if( string.IsNullOrEmpty( this.UnitOfMeasure ) )
                {
                    this.UnitOfMeasure = VelneNix.Enterprise.BusinessLayer.Objects.UnitOfMeasure.DefaultUnitOfMeasure.Symbol;
                }
                
                return base.Save();
            }
        }
        #endregion
    }
}
