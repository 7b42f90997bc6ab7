/*
 * Loads persistent collections of attribute values filtered by container type and container,
 * optionally narrowed to one attribute definition, or by attribute definition alone, and renders
 * them as a comma-separated string. Inside the base constructor call, ConvertIntoMethodParams
 * turns positional arguments into named parameters, and the constructor then records the filter's
 * name in LoadMethod. ToString reads only the items already in the collection and triggers no
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections
{
    public class ShAttributeValueCollection : PersistentEntityCollection<ShAttributeValue>
    {
        #region enums
        /// <summary>
        /// Load filter
        /// </summary>
        public enum Filter
        {
            All,
            ByContainerTypeAndContainer,
            ByContainerTypeAndContainerAndDefinition,
            ByAttributeDefinition
        }
        #endregion
        #region constructors

        public ShAttributeValueCollection()
            : base()
        { }
        /// <summary>
        /// ByContainerTypeAndContainer expects two arguments,
        /// ByContainerTypeAndContainerAndDefinition three and ByAttributeDefinition one. A mismatch
        /// throws during argument conversion, before LoadMethod is set.
        /// </summary>
        public ShAttributeValueCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod takes the filter's own name, and an undefined value falls back to All.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByContainerTypeAndContainer:
                    LoadMethod = "ByContainerTypeAndContainer";
                    break;
                case Filter.ByContainerTypeAndContainerAndDefinition:
                    LoadMethod = "ByContainerTypeAndContainerAndDefinition";
                    break;
                case Filter.ByAttributeDefinition:
                    LoadMethod = "ByAttributeDefinition";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        protected ShAttributeValueCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected ShAttributeValueCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Calling with no arguments returns null whatever the filter. Otherwise each argument is
        /// placed under its key in the order given, with null replaced by DBNull.Value. All drops
        /// its arguments and yields an empty array.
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
                    case Filter.ByContainerTypeAndContainer:
                        {
                            if (args.Count() != 2)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                // Order matters: the container type comes first and the container
                                // id second. For example, the arguments (t, 42) map to
                                // ContainerType=t and ContainerId=42.
                                pars.Add(new KeyValuePair<string, object>("ContainerType", args[0] == null ? DBNull.Value : args[0]));
                                pars.Add(new KeyValuePair<string, object>("ContainerId", args[1] == null ? DBNull.Value : args[1]));
                            }
                            break;
                        }
                    case Filter.ByContainerTypeAndContainerAndDefinition:
                        {
                            if (args.Count() != 3)
                            {
                                throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                            }
                            else
                            {
                                // Uses the same first two keys as ByContainerTypeAndContainer and
                                // appends the definition id as the third argument.
                                pars.Add(new KeyValuePair<string, object>("ContainerType", args[0] == null ? DBNull.Value : args[0]));
                                pars.Add(new KeyValuePair<string, object>("ContainerId", args[1] == null ? DBNull.Value : args[1]));
                                pars.Add(new KeyValuePair<string, object>("AttributeDefinitionId", args[2] == null ? DBNull.Value : args[2]));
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

        public struct SearchArgs
        {
            public const string CONTAINER_TYPE = "ContainerType";
            public const string CONTAINER = "ContainerId";
            public const string DEFINITION = "AttributeDefinitionId";
        }

        /// <summary>
        /// Appends each item's Value followed by ", " and then cuts the last two characters. For
        /// values A and B, the builder holds "A, B, " (six characters) and the result is "A, B". An
        /// empty collection returns an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strReturn = new StringBuilder();
            foreach (ShAttributeValue val in this)
            {
                // Uses string concatenation, so a null Value contributes just the separator.
                strReturn.Append(val.Value + ", ");
            }
            // Only the trailing separator is removed. The length test keeps Substring from being
            // given a negative length on an empty builder.
            if (strReturn.Length > 2)
            {
                return strReturn.ToString().Substring(0, strReturn.Length - 2);
            }
            else
            {
                return strReturn.ToString();
            }
        }
    }
}
