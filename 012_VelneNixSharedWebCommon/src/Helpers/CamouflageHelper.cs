/*
 * Masks characters of a string with a mask character, '*' by default, using a list of Triplet
 * spans, and masks the whole string when no list is given. In each span, First is a start index
 * that counts from the end when negative, and Second is a length. When Third is true, the
 * characters outside the span are masked instead of those inside it. Spans are applied in list
 * order to the same buffer, so later spans see earlier masking.
 */
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;

namespace VelneNix.Shared.WebCommon.Helpers
{
    public class CamouflageHelper
    {         
        public static string CamouflageValue(string value, List<Triplet> camouflageSpan, char camouflageMask = '*')        
        {
            StringBuilder sb = new StringBuilder(value);
            if (camouflageSpan != null)
            {
                foreach (Triplet t in camouflageSpan)
                {
                    int index = 0;
                    int length = 0;
                    // A negative start counts back from the buffer length. For "123456789" and a
                    // span of (-4, 2, null), index is 9 - 4 = 5, and the result is "12345**89".
                    if ((int)t.First >= 0)
                    {
                        index = (int)t.First;
                        length = (int)t.Second;
                    }
                    else
                    {
                        index = sb.Length + (int)t.First;
                        length = (int)t.Second;
                    }

                    // Keep the span within the current value.
                    if (index < 0) index = 0;
                    if (index > sb.Length) index = sb.Length;
                    if (length > sb.Length - index) length = sb.Length - index;

                    // A failure inside this block, such as one from a negative length, is
                    // swallowed and that span is skipped.
                    try
                    {
                        if (t.Third == null || (bool)t.Third == false)
                        {
                            sb.Remove(index, length);
                            sb.Insert(index, new string(camouflageMask, length));
                        }
                        else
                        {
                            sb.Remove(0, index);
                            sb.Insert(0, new string(camouflageMask, index));

                            int indexToRemove = index + length;

                            int removeLength = System.Math.Max(0, sb.Length - indexToRemove - 1);
                            sb.Remove(indexToRemove, removeLength);
                            sb.Insert(indexToRemove, new string(camouflageMask, removeLength));
                        }
                    }
                    catch { }
                }
            }
            else
            {
                // Without spans the value must be non-null, because its Length is read to build a
                // mask as long as the whole string.
                sb.Remove(0, sb.Length);
                sb.Insert(0, new string(camouflageMask, value.Length));
            }

            return sb.ToString();
        }

    }
}
