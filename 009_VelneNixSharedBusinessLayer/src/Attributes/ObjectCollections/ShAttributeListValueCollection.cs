/*
 * Loads filtered, persistent collections of attribute list values and checks whether a given
 * string is one of them. The constructor converts a Filter and its positional arguments into named
 * parameters inside the base constructor call, then stores the filter's name in LoadMethod.
 * ByContainerType and ByAttributeDefinition each take exactly one argument. IsValueValid loads the
 * collection before searching it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections
{
    public class ShAttributeListValueCollection : PersistentEntityCollection<ShAttributeListValue>
    {
        #region enums
        /// <summary>
        /// Filter
        /// </summary>
        public enum Filter
        {
            All,
            ByContainerType,
            ByAttributeDefinition
        }
        #endregion
        #region constructors

        public ShAttributeListValueCollection()
            : base()
        { }

        /// <summary>
        /// Conversion runs first, so a wrong argument count throws before LoadMethod is set.
        /// </summary>
        public ShAttributeListValueCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod receives the filter's own name, and an undefined Filter value falls back
            // to All.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByContainerType:
                    LoadMethod = "ByContainerType";
                    break;
                case Filter.ByAttributeDefinition:
                    LoadMethod = "ByAttributeDefinition";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        protected ShAttributeListValueCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected ShAttributeListValueCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Returns null when no arguments are given. Otherwise each non-All filter needs exactly
        /// one argument, and a null argument is sent as DBNull.Value. With All, any arguments are
        /// dropped and an empty array is returned.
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
                    case Filter.ByContainerType:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                pars.Add(new KeyValuePair<string, object>("ContainerType", args[0] == null ? DBNull.Value : args[0]));
                            }
                            break;
                        }
                    case Filter.ByAttributeDefinition:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                // The key is AttributeDefinitionId, matching
                                // SearchArgs.ATTRIBUTE_DEFINITION rather than the enum member's
                                // name.
                                pars.Add(new KeyValuePair<string, object>("AttributeDefinitionId", args[0] == null ? DBNull.Value : args[0]));
                            }
                            break;
                        }                    
                    case Filter.All:
                        {
                            break;
                        }
                }

                return pars.ToArray();
            }
        }

        /// <summary>
        /// Calls Load first, ignoring its result, so the check runs against whatever this
        /// collection's filter selects. It then returns true if any item's Value equals strValue
        /// under ==, and false for an empty collection.
        /// </summary>
        public bool IsValueValid(string strValue)
        {
            Load();
            return this.Any(val => val.Value == strValue);
        }

        public struct SearchArgs
        {
            public const string CONTAINER_TYPE = "ContainerType";
            public const string ATTRIBUTE_DEFINITION = "AttributeDefinitionId";
        }
    }
}
