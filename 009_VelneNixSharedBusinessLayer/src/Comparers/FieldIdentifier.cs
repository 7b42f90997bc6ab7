/*
 * Pairs a reflected field with an attribute object so the pair can act as a value key in a
 * dictionary or HashSet. Two instances are equal when both members are equal under the default
 * comparers. The hash combines the hashes of both members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VelneNix.Shared.BusinessLayer.Comparers
{
    public sealed class FieldIdentifier : IEquatable<FieldIdentifier>
    {
        #region Private Variables

        private readonly System.Reflection.FieldInfo field;
        private readonly object attribute;

        #endregion

        #region Constructor

        public FieldIdentifier(System.Reflection.FieldInfo field, object attribute)
        {
            this.field = field;
            this.attribute = attribute;
        }

        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            // A null or differently typed argument fails the is test and yields false.
            return (obj is FieldIdentifier) && Equals((FieldIdentifier)obj);
        }

        public bool Equals(FieldIdentifier obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Either member may itself be null; the default comparers treat two nulls as equal and
            // hash null to 0.
            if (!(EqualityComparer<System.Reflection.FieldInfo>.Default.Equals(field, obj.field)))
            {
                return false;
            }
            if (!(EqualityComparer<object>.Default.Equals(attribute, obj.attribute)))
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // XOR does not depend on order, and two equal member hashes cancel to 0, so all such
            // pairs share one bucket.
            int hash = 0;

            hash ^= EqualityComparer<System.Reflection.FieldInfo>.Default.GetHashCode(field);
            hash ^= EqualityComparer<object>.Default.GetHashCode(attribute);

            return hash;
        }

        public override string ToString()
        {
            // The doubled braces are literal, giving text like { Field = Int32 count, Attribute =
            // ... }.
            return String.Format("{{ Field = {0}, Attribute = {1} }}", field, attribute);
        }

        #endregion

        #region Public Properties

        public System.Reflection.FieldInfo Field
        {
            get
            {
                return this.field;
            }
        }

        public object Attribute
        {
            get
            {
                return attribute;
            }
        }

        #endregion
    }
}
