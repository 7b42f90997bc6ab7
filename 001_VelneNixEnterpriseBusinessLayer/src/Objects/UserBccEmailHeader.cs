/*
 * Holds a user's blind-copy e-mail header and the detail addresses under it. A header is found
 * either by its id or through a filter chosen in the constructor, which takes one argument (a user
 * or a user id). Details are created on first read and loaded only once the header has an id, so
 * addresses can be gathered for a header that is not yet stored. Save writes the header first,
 * then deletes its stored addresses and saves the ones held in memory under the header's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A user's blind-copy e-mail settings.
    /// </summary>
    [Table("shared.UserBccEmailHeader")]
    public class UserBccEmailHeader : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        private const string BY_USER_FILTER = "ByUser";
        private const string BY_USER_ID_FILTER = "ByUserId";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Null until Details is first read, then kept for the life of the object.
        /// </summary>
        private UserBccEmailDetailCollection details;
        [Column("UserId")]
        private int userId;
        /// <summary>
        /// Set only by the filter constructor and read by Load when the id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public UserBccEmailHeader()
        {
        }

        public UserBccEmailHeader(int id)
        {
            this.id = id;
        }

        public UserBccEmailHeader(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public UserBccEmailDetailCollection Details
        {
            get
            {
                if (details == null)
                {
                    // With Id 0 the collection is created but left empty, because there is no
                    // stored header to load addresses for.
                    details = new UserBccEmailDetailCollection(UserBccEmailDetailCollection.Filter.ByHeader, Id);
                    if (Id != 0)
                        details.Load();
                }

                return details;
            }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByUser:
                    // Both filters take exactly one argument. It is passed to the named lookup as
                    // "User" here and as "UserId" below.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_USER_FILTER, new KeyValuePair<string, object>("User", args[0]));
                case Filter.ByUserId:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_USER_ID_FILTER, new KeyValuePair<string, object>("UserId", args[0]));
            }

            // A filter value with no case returns false without loading.
            return false;
        }

        /// <summary>
        /// Stores the header (added the first time, updated after) and replaces its stored
        /// addresses with those it holds now.
        /// </summary>
        public override bool Save()
        {
            // The list is taken before the stored rows are deleted. If Details was never read,
            // this loads the stored addresses, so they are saved again rather than lost.
            var current = Details.ToList();
            // A known id updates the row, and id 0 inserts it. The steps below use id as HeaderId.
            if (!(id != 0 ? Update() : base.Save()))
                return false;
            var stored = new UserBccEmailDetailCollection(UserBccEmailDetailCollection.Filter.ByHeader, id);
            stored.Load();
            // The results of Delete are not checked.
            foreach (UserBccEmailDetail detail in stored)
                detail.Delete();
            foreach (UserBccEmailDetail detail in current)
            {
                detail.HeaderId = id;
                // The loop stops at the first address that fails to save. The header then stays
                // stored, its old addresses deleted, and only the addresses before the failing one
                // saved.
                if (!detail.Save())
                    return false;
            }
            return true;
        }

        #endregion

        public enum Filter
        {
            ByUser,
            ByUserId
        }
    }
}
