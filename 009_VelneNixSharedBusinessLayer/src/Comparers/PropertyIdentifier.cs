/*
 * Property counterpart of FieldIdentifier. It wraps a reflected property and an attribute object
 * into one value so the pair can serve as a dictionary or set key. Two instances are equal when
 * both members match under the default equality comparers, and the hash is built from both
 * members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VelneNix.Shared.BusinessLayer.Comparers
{
    public sealed class PropertyIdentifier : IEquatable<PropertyIdentifier>
    {
        #region Private Variables

        private readonly System.Reflection.PropertyInfo property;
        private readonly object attribute;

        #endregion

        #region Constructors

        public PropertyIdentifier(System.Reflection.PropertyInfo property, object attribute)
        {
            this.property = property;
            this.attribute = attribute;
        }

        #endregion

        #region Public Methods

        public override bool Equals(object obj)
        {
            // Delegates to the typed overload only after the is test, which rejects null and other
            // types.
            return (obj is PropertyIdentifier) && Equals((PropertyIdentifier)obj);
        }

        public bool Equals(PropertyIdentifier obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Members are compared in the order they are declared, and each default comparer
            // accepts null members.
            if (!(EqualityComparer<System.Reflection.PropertyInfo>.Default.Equals(property, obj.property)))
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
            int hash = 0;

            // Each member's hash is XORed into 0, so a pair whose two hashes coincide gets hash 0.
            hash ^= EqualityComparer<System.Reflection.PropertyInfo>.Default.GetHashCode(property);
            hash ^= EqualityComparer<object>.Default.GetHashCode(attribute);

            return hash;
        }

        public override string ToString()
        {
            // Formats as { Property = String Name, Attribute = ... } using escaped braces.
            return String.Format("{{ Property = {0}, Attribute = {1} }}", property, attribute);
        }

        #endregion

        #region Public Properties

        public System.Reflection.PropertyInfo Property
        {
            get
            {
                return property;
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
