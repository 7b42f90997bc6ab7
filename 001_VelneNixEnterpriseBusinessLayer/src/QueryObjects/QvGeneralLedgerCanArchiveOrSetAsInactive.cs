using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Defines an object to check if the General Ledger can be
    /// archived or set in inactive and the it is attached to objects
    /// </summary>
    [Table("qvGeneralLedgerCanArchiveOrSetAsInactive")]
    public class QvGeneralLedgerCanArchiveOrSetAsInactive
        : VolatileEntity
    {
        #region Constants
        // Filter constants
        private const string BY_GENERAL_LEDGER_ID_FILTER = "ByGeneralLedgerId";

        // Values constants
        private const string FILTER_GENERAL_LEDGER_ID = "GeneralLedgerId";
        #endregion Constants


        #region Enumerotor
        /// <summary>
        /// Represents the objects where the General Ledger is attached to.
        /// </summary>
        public enum AttachedToEnum
        {
            /// <summary>
            /// The AttachedTo column is read straight into this enum, so the view must return
            /// values that match these members; adding or reordering members changes that mapping.
            /// </summary>
            None,
            Item
        }
        /// <summary>
        /// Defines the available filters.
        /// </summary>
        public enum Filter
        {
            ByGeneralLedgerId
        }
        #endregion Enumerotor

        #region Attributes
        /// <summary>
        /// CanArchiveOrSetAsInactive and AttachedTo keep their defaults, false and None, until Load
        /// fills them.
        /// </summary>
        [VirtualColumn("CanArchiveOrSetAsInactive")]
        private bool canArchiveOrSetAsInactive;
        [VirtualColumn("AttachedTo")]
        private AttachedToEnum attachedTo;

        /// <summary>
        /// filter and args are set only by the second constructor; after the parameterless one,
        /// args stays null.
        /// </summary>
        private Filter filter;
        private object[] args; 
        #endregion Attributes

        #region Properties
        /// <summary>
        /// Gets or sets if the General Ledger can be archived or set as inactive.
        /// </summary>
        public bool CanArchiveOrSetAsInactive { get { return this.canArchiveOrSetAsInactive; } set { this.canArchiveOrSetAsInactive = value; } }

        /// <summary>
        /// Gets to what the General Ledger is attached to.
        /// </summary>
        public AttachedToEnum AttachedTo { get { return this.attachedTo; } set { this.attachedTo = value; } }
        #endregion Properties

        #region Constructors
        public QvGeneralLedgerCanArchiveOrSetAsInactive()
            : base()
        { }

        /// <summary>
        /// For ByGeneralLedgerId, pass exactly one argument, the General Ledger id.
        /// </summary>
        public QvGeneralLedgerCanArchiveOrSetAsInactive(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }
        #endregion Constructors

        #region Methods
        public override bool Load()
        {
            switch (this.filter)
            {
                case Filter.ByGeneralLedgerId:
                    // This dereferences args, so calling Load on an object made with the
                    // parameterless constructor throws a NullReferenceException here instead of
                    // the parameter check.
                    if (this.args.Length != 1)
                    {
                        // Zero or two or more arguments stop the load before any query is run.
                        throw new System.Exception("Wrong number of parameters!");
                    }

                    // The one argument is passed on as the GeneralLedgerId value under the
                    // ByGeneralLedgerId filter name; both strings must match what the base Load
                    // expects.
                    return this.Load
                    (
                        BY_GENERAL_LEDGER_ID_FILTER,
                        new System.Collections.Generic.KeyValuePair<string, object>(FILTER_GENERAL_LEDGER_ID, this.args[0])
                    );
            }

            // A filter value with no case returns false without loading anything.
            return false;
        }
        #endregion Methods
    }
}
