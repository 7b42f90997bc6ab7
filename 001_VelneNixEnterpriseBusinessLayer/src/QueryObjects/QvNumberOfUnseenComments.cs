/*
 * Loads how many comments a user has not seen on one entity, through a named filter. A caller
 * builds the object with a Filter value and three arguments, then calls Load. Load checks the
 * count and passes the arguments as UserId, EntityId and EntityType to the Load overload that
 * takes a filter name and named parameters. The result is then read from NumberOfUnseenComments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The number of comments a user has not seen.
    /// </summary>
    [Table("qvNumberOfUnseenComments")]
    public class QvNumberOfUnseenComments : VolatileEntity
    {
        #region Constants

        private const string BY_SEARCH_PARAMETERS_FILTER = "BySearchParameters";

        #endregion

        #region Fields

        [VirtualColumn("NumberOfUnseenComments")]
        private int numberOfUnseenComments;
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public QvNumberOfUnseenComments()
        {
        }

        public QvNumberOfUnseenComments(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int NumberOfUnseenComments => numberOfUnseenComments;

        #endregion

        #region Methods

        public override bool Load()
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    // The arguments are positional: args[0] becomes UserId, args[1] EntityId and
                    // args[2] EntityType. For example, (7, 42, type) asks about user 7 on entity
                    // 42. Any count other than three throws, and the argument types are not
                    // checked here.
                    if (args.Length != 3) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_SEARCH_PARAMETERS_FILTER, new KeyValuePair<string, object>("UserId", args[0]), new KeyValuePair<string, object>("EntityId", args[1]), new KeyValuePair<string, object>("EntityType", args[2]));
            }

            return false;
        }

        #endregion

        public enum Filter
        {
            BySearchParameters
        }
    }
}
