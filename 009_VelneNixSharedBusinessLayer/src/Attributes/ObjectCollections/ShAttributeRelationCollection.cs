/*
 * Loads persistent collections of attribute relations, filtered by child attribute definition or
 * by relation type. Inside the base constructor call, ConvertIntoMethodParams turns the Filter and
 * its arguments into named parameters, and the constructor then stores the filter's name in
 * LoadMethod. SearchArgs lists the two parameter keys used by the filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections
{
    public class ShAttributeRelationCollection : PersistentEntityCollection<ShAttributeRelation>
    {
        #region enums
        /// <summary>
        /// Filter
        /// </summary>
        public enum Filter
        {
            All,
            ByChildAttributeDefinition,
            ByRelationType
        }
        #endregion
        #region constructors

        public ShAttributeRelationCollection()
            : base()
        { }

        /// <summary>
        /// Argument conversion happens first. A count other than one for ByChildAttributeDefinition
        /// or ByRelationType therefore throws before LoadMethod is set.
        /// </summary>
        public ShAttributeRelationCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Each LoadMethod string mirrors its enum member, and any other value loads as All.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByChildAttributeDefinition:
                    LoadMethod = "ByChildAttributeDefinition";
                    break;
                case Filter.ByRelationType:
                    LoadMethod = "ByRelationType";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        protected ShAttributeRelationCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected ShAttributeRelationCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Calling with no arguments returns null. Otherwise each non-All filter takes exactly one
        /// argument, with null replaced by DBNull.Value.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
            {
                return null;
            }
            else
            {
                List<KeyValuePair<string, object>> pars = new List<KeyValuePair<string, object>>();
                switch (filter)
                {
                    case Filter.ByChildAttributeDefinition:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                // The key carries an Id suffix, ChildAttributeDefinitionId, while
                                // the filter name does not.
                                pars.Add(new KeyValuePair<string, object>("ChildAttributeDefinitionId", args[0] == null ? DBNull.Value : args[0]));
                            }
                            break;
                        }
                    case Filter.ByRelationType:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                pars.Add(new KeyValuePair<string, object>("RelationType", args[0] == null ? DBNull.Value : args[0]));
                            }
                            break;
                        }
                    // Arguments passed with All are ignored, and an empty array is returned.
                    case Filter.All:
                        {
                            break;
                        }
                }

                return pars.ToArray();
            }
        }

        public struct SearchArgs
        {
            public const string RELATION_TYPE = "RelationType";
            public const string CHILD_ATTRIBUTE_DEFINITION = "ChildAttributeDefinitionId";
        }
    }
}
