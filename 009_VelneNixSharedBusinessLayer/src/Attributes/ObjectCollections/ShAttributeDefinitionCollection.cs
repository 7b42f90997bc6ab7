/*
 * Builds filtered, persistent collections of attribute definitions and loads the value lists that
 * list-typed definitions depend on. A caller picks a Filter and passes positional arguments.
 * Inside the base constructor call, ConvertIntoMethodParams turns those arguments into named
 * key/value pairs, and the constructor body then records the filter's name in LoadMethod. Each
 * filter expects a fixed argument count and order, and a null argument is passed on as
 * DBNull.Value. LoadLinkedData is a separate step that walks the definitions already held and
 * loads each list-typed one's values, while SearchArgs gathers the key names used as parameter
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;

namespace VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections
{
    public class ShAttributeDefinitionCollection : PersistentEntityCollection<ShAttributeDefinition>
    {
        #region enums
        /// <summary>
        /// Load filter
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Load all.
            /// </summary>
            All,
            /// <summary>
            /// Load by container type and container subtype
            /// </summary>
            ByContainerTypeAndSubType,
            /// <summary>
            /// Search parameter
            /// </summary>
            BySearchParameters,
            /// <summary>
            /// Order number and object
            /// </summary>
            ByOrderNumberAndObject,
            /// <summary>
            /// Load by name
            /// </summary>
            ByName,
            /// <summary>
            /// Load by object
            /// </summary>
            SearchableByObject
        }
        #endregion
        #region constructors
        /// <summary>
        /// Passes no filter parameters and does not assign LoadMethod here.
        /// </summary>
        public ShAttributeDefinitionCollection() : base() { }
        /// <summary>
        /// The argument conversion runs inside the base call, so a wrong argument count throws
        /// before the base constructor runs and before LoadMethod is assigned.
        /// </summary>
        public ShAttributeDefinitionCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Each LoadMethod string equals the name of its enum member. A value outside the enum,
            // reachable through the int constructor, falls to the default and loads as All.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByContainerTypeAndSubType:
                    LoadMethod = "ByContainerTypeAndSubType";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByName:
                    LoadMethod = "ByName";
                    break;
                case Filter.ByOrderNumberAndObject:
                    LoadMethod = "ByOrderNumberAndObject";
                    break;
                case Filter.SearchableByObject:
                    LoadMethod = "SearchableByObject";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Casts the integer straight to Filter without a range check. For example, 3 becomes
        /// ByOrderNumberAndObject, while 9 matches no case in either switch: with arguments it
        /// yields an empty parameter array, and LoadMethod becomes All.
        /// </summary>
        public ShAttributeDefinitionCollection(int filter, params object[] args)
            : this((Filter)filter, args)
        {
            
        }

        protected ShAttributeDefinitionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected ShAttributeDefinitionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Loads the list of values of each definition whose AttributeValueType is List, in
        /// collection order, and reports overall success. Definitions of other types are skipped,
        /// and an empty collection returns true. The collection itself is not loaded here, so only
        /// definitions already present are visited.
        /// </summary>
        public override bool LoadLinkedData()
        {
            foreach (ShAttributeDefinition def in this)
            {
                if (def.AttributeValueType == AttributeValueType.List)
                {
                    if (!def.ListOfValues.Load())
                    {
                        // Stops at the first failed list load, so later definitions stay unloaded
                        // and the caller sees false.
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Maps positional args to named parameters for the chosen filter, replacing each null with
        /// DBNull.Value. Calling with no arguments gives null rather than an empty array, whatever
        /// the filter. With arguments, the count must match the filter exactly or an Exception
        /// carrying WRONG_NUMBER_OF_PARAMETERS is thrown.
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
                    case Filter.ByContainerTypeAndSubType:
                        {
                            if (args.Count() != 2)
                            {
                                // For example, passing a container type without its subtype gives
                                // one argument and throws here.
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                pars.Add(new KeyValuePair<string, object>("ContainerType", args[0] == null ? DBNull.Value : args[0]));
                                pars.Add(new KeyValuePair<string, object>("ContainerSubType", args[1] == null ? DBNull.Value : args[1]));
                            }
                            break;
                        }
                    case Filter.BySearchParameters:
                        {
                            // Twelve values are needed in the fixed order below. A caller leaving
                            // a criterion open still passes null in its slot, and that null is
                            // sent as DBNull.Value.
                            if (args.Count() != 12)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                pars.Add(new KeyValuePair<string, object>("Name", args[0] == null ? DBNull.Value : args[0]));
                                pars.Add(new KeyValuePair<string, object>("Description", args[1] == null ? DBNull.Value : args[1]));
                                pars.Add(new KeyValuePair<string, object>("ContainerType", args[2] == null ? DBNull.Value : args[2]));
                                pars.Add(new KeyValuePair<string, object>("LocalizationKey", args[3] == null ? DBNull.Value : args[3]));
                                pars.Add(new KeyValuePair<string, object>("IsSearchable", args[4] == null ? DBNull.Value : args[4]));
                                pars.Add(new KeyValuePair<string, object>("IsPrintable", args[5] == null ? DBNull.Value : args[5]));
                                pars.Add(new KeyValuePair<string, object>("IsRequired", args[6] == null ? DBNull.Value : args[6]));
                                pars.Add(new KeyValuePair<string, object>("IsExportable", args[7] == null ? DBNull.Value : args[7]));
                                pars.Add(new KeyValuePair<string, object>("Tag", args[8] == null ? DBNull.Value : args[8]));
                                pars.Add(new KeyValuePair<string, object>("SearchString", args[9] == null ? DBNull.Value : args[9]));
                                pars.Add(new KeyValuePair<string, object>("Status", args[10] == null ? DBNull.Value : args[10]));
                                pars.Add(new KeyValuePair<string, object>("IncludeArchived", args[11] == null ? DBNull.Value : args[11]));
                            }
                            break;
                        }
                    case Filter.ByName:
                        {
                            if (args.Count() != 2)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                pars.Add(new KeyValuePair<string, object>("Name", args[0] == null ? DBNull.Value : args[0]));
                                // ByName carries an Id as its second argument, so two values are
                                // always needed even when only the name matters.
                                pars.Add(new KeyValuePair<string, object>("Id", args[1] == null ? DBNull.Value : args[1]));
                            }
                            break;
                        }
                    case Filter.ByOrderNumberAndObject:
                        {
                            if (args.Count() != 4)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                // The order here is order number, object, id and then container
                                // subtype, so callers must pass the four arguments in exactly that
                                // sequence.
                                pars.Add(new KeyValuePair<string, object>("OrderNumber", args[0] == null ? DBNull.Value : args[0]));
                                pars.Add(new KeyValuePair<string, object>("Object", args[1] == null ? DBNull.Value : args[1]));
                                pars.Add(new KeyValuePair<string, object>("Id", args[2] == null ? DBNull.Value : args[2]));
                                pars.Add(new KeyValuePair<string, object>("ContainerSubType", args[3] == null ? DBNull.Value : args[3]));
                            }
                            break;
                        }
                    case Filter.SearchableByObject:
                        {
                            if (args.Count() != 2)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                pars.Add(new KeyValuePair<string, object>("Object", args[0] == null ? DBNull.Value : args[0]));
                                pars.Add(new KeyValuePair<string, object>("ContainerSubType", args[1] == null ? DBNull.Value : args[1]));
                            }
                            break;
                        }
                    // All takes no parameters, so any arguments passed with it are dropped and an
                    // empty array is returned. Filter values not listed in this switch behave the
                    // same way.
                    case Filter.All:
                        {
                            break;
                        }
                }

                return pars.ToArray();
            }
        }

        /// <summary>
        /// These key names match the strings written literally in ConvertIntoMethodParams. The
        /// method uses the strings directly rather than these constants, so a rename must change
        /// both places.
        /// </summary>
        public struct SearchArgs
        {
            public const string CONTAINER_TYPE = "ContainerType";
            public const string CONTAINER_SUBTYPE = "ContainerSubType";
            public const string NAME = "Name";
            public const string DESCRIPTION = "Description";
            public const string LOCALIZATION_KEY = "LocalizationKey";
            public const string OBJECT = "Object";
            public const string ID = "Id";
            public const string ORDER_NUMBER = "OrderNumber";
            public const string IS_SEARCHABLE = "IsSearchable";
            public const string IS_PRINTABLE = "IsPrintable";
            public const string IS_REQUIRED = "IsRequired";
            public const string IS_EXPORTABLE = "IsExportable";
            public const string Tag = "Tag";
            public const string SEARCH_STRING = "SearchString";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }
    }
}
