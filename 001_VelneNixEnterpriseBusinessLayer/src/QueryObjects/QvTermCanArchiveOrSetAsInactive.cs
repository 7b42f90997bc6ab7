/*
 * Holds, for one term, a flag saying whether it can be archived or set as inactive and an
 * AttachedToEnum value whose only non-None member is Supplier, both marked as VirtualColumn fields
 * of qvTermCanArchiveOrSetAsInactive. It is built with a Filter plus arguments, and Load then
 * validates them and forwards the filter name with a TermId pair to the inherited Load overload.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvTermCanArchiveOrSetAsInactive")]
    public class QvTermCanArchiveOrSetAsInactive : VolatileEntity
    {
        #region Constants

        /// <summary>
        /// Filter name handed to the inherited Load call.
        /// </summary>
        private const string BY_TERM_ID_FILTER = "ByTermId";

        #endregion

        #region Filters

        /// <summary>
        /// Parameter name paired with the caller's term id.
        /// </summary>
        private const string FILTER_TERM_ID = "TermId";

        #endregion

        #region Enumerators

        public enum AttachedToEnum
        {
            None,
            Supplier
        }

        public enum Filter
        {
            ByTermId
        }

        #endregion

        #region Private Fields

        [VirtualColumn("CanArchiveOrSetAsInactive")]
        private bool canArchiveOrSetAsInactive;

        [VirtualColumn("AttachedTo")]
        private AttachedToEnum attachedTo;

        private Filter filter;

        /// <summary>
        /// Filled only by the filter constructor, and a params array is empty rather than null when
        /// no values follow the filter.
        /// </summary>
        private object[] args;

        #endregion

        #region Public Sets and Gets

        public bool CanArchiveOrSetAsInactive
        {
            get { return this.canArchiveOrSetAsInactive; }
            set { this.canArchiveOrSetAsInactive = value; }
        }

        public AttachedToEnum AttachedTo
        {
            get { return this.attachedTo; }
            set { this.attachedTo = value; }
        }

        #endregion


        #region Constructors

        public QvTermCanArchiveOrSetAsInactive() : base() { }

        public QvTermCanArchiveOrSetAsInactive(Filter filter, params object[] args) : this()
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion


        #region Public Methods

        public override bool Load()
        {
            switch (this.filter)
            {
                case Filter.ByTermId:
                    // Exactly one value is required: passing (Filter.ByTermId, 7) loads with
                    // TermId = 7, while no value or several values throw here.
                    if (this.args.Length != 1) throw new Exception("Wrong number of parameters!");
                    return this.Load(BY_TERM_ID_FILTER,
                        new KeyValuePair<String, Object>(FILTER_TERM_ID, this.args[0]));
            }

            // Returned only when the filter matches no case above.
            return false;
        }

        #endregion
    }
}
