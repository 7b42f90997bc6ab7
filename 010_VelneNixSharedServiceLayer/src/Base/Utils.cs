/*
 * Static helpers: one joins five address parts into a single string using separator characters and
 * line breaks, and the other copies a descriptor's ordering and paging onto any IDbCount
 * collection.
 */
using System;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Shared.ServiceLayer.Base
{
    public class Utils
    {
        /// <summary>
        /// Each of the four steps appends exactly one U+0007 character, so the result always holds
        /// four of them, plus any inside the inputs. A null part adds nothing after its separator.
        /// A line break follows the separator only when the earlier output holds more than
        /// separators. Example: street "1 Main", city null, state "CA", zip and country null gives
        /// "1 Main", U+0007, U+0007, a newline, "CA", U+0007, U+0007.
        /// </summary>
        public static string GetAddressAsFreeText(string street, string city, string state, string zip, string country)
        {
            string result = null;
            result = street;

            if (city != null)
            {
                // string.Format renders the null street as empty text, so this gives U+0007
                // followed by the city with no line break. An empty street that is not null takes
                // the other branch and gets a line break.
                if (result == null)
                {
                    result = string.Format("{0}{1}{2}", result, '\u0007', city);
                }
                else
                {
                    result = string.Format("{0}{1}{2}{3}", result, '\u0007', Environment.NewLine, city);
                }
            }
            else
            {
                result = string.Format("{0}{1}{2}", result, '\u0007', city);
            }

            if (state != null)
            {
                // From this step on, result is never null, because string.Format never returns
                // null. Length 1 means only the first separator is present, for example when
                // street and city are both null. The zip and country steps use lengths 2 and 3 in
                // the same way.
                if ((result.Last() == '\u0007') && (result.Length == 1))
                {
                    result = string.Format("{0}{1}{2}", result, '\u0007', state);
                }
                else
                {
                    result = string.Format("{0}{1}{2}{3}", result, '\u0007', Environment.NewLine, state);
                }
            }
            else
            {
                result = string.Format("{0}{1}{2}", result, '\u0007', state);
            }

            if (zip != null)
            {
                if ((result.Last() == '\u0007') && (result.Length == 2))
                {
                    result = string.Format("{0}{1}{2}", result, '\u0007', zip);
                }
                else
                {
                    result = string.Format("{0}{1}{2}{3}", result, '\u0007', Environment.NewLine, zip);
                }
            }
            else
            {
                result = string.Format("{0}{1}{2}", result, '\u0007', zip);
            }

            if (country != null)
            {
                if ((result.Last() == '\u0007') && (result.Length == 3))
                {
                    result = string.Format("{0}{1}{2}", result, '\u0007', country);
                }
                else
                {
                    result = string.Format("{0}{1}{2}{3}", result, '\u0007', Environment.NewLine, country);
                }
            }
            else
            {
                result = string.Format("{0}{1}{2}", result, '\u0007', country);
            }

            return result;
        }

        /// <summary>
        /// Does the same copy as SlObjectCollection.SetLoadParameters, but onto any IDbCount target
        /// instead of a wrapped collection.
        /// </summary>
        public static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, IDbCount collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
    }
}
