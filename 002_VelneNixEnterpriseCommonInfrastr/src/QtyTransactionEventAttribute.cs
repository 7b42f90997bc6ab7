/*
 * Marker attribute with no data: only its presence on a member carries meaning.
 */
using System;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    public class QtyTransactionEventAttribute : Attribute
    {
        public QtyTransactionEventAttribute()
        {
        }
    }
}
