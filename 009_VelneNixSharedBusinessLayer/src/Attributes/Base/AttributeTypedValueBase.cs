/*
 * Holds one typed attribute value next to its definition and leaves conversion to subclasses,
 * which implement the two out-parameter Try methods. The string and object constructors and the
 * one-argument Try methods all go through those two methods. When a constructor's conversion
 * fails, the value stays at the default of T, so a nullable T ends up null and no error is raised.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Metadata;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System;
using System.Runtime.CompilerServices;

namespace VelneNix.Shared.BusinessLayer.Attributes.Base
{
    /// <summary>
    /// Both T and the definition are set only through the constructors, apart from the public Value
    /// setter.
    /// </summary>
    public abstract class AttributeTypedValueBase<T>: IAttributeTypedValue<T>
    {
        protected ShAttributeDefinition attributeDefinition;
        protected T value;

        protected AttributeTypedValueBase(ShAttributeDefinition attributeDefinition)
        {
            this.attributeDefinition = attributeDefinition;
        }

        protected AttributeTypedValueBase(ShAttributeDefinition attributeDefinition, T value): this(attributeDefinition)
        {
            this.value = value;
        }

        protected AttributeTypedValueBase(ShAttributeDefinition attributeDefinition, string str) : this(attributeDefinition)
        {
            T value;

            if (TryValueFromString(str, out value))
            {
                this.value = value;
            }
        }

        protected AttributeTypedValueBase(ShAttributeDefinition attributeDefinition, object obj) : this(attributeDefinition)
        {
            T value;

            if (TryValueFromObject(obj, out value))
            {
                this.value = value;
            }
        }

        public Type Type => typeof(T);

        public T Value { 
            get => value; 
            set => this.value = value; 
        }

        /// <summary>
        /// A null Value gives an empty string rather than an exception; any other value uses its
        /// own ToString.
        /// </summary>
        public virtual string ToFormattedString()
        {
            return Value != null ? Value.ToString() : string.Empty;
        }

        /// <summary>
        /// Only tests whether the input converts: the result is thrown away and Value is left as it
        /// was.
        /// </summary>
        public bool TryValueFromObject(object obj)
        {
            T value;

            return TryValueFromObject(obj, out value);
        }

        public abstract bool TryValueFromObject(object val, out T result);

        public bool TryValueFromString(string str)
        {
            T value;

            return TryValueFromString(str, out value);
        }

        public abstract bool TryValueFromString(string val, out T result);

        /// <summary>
        /// Returns Value boxed as object, for callers that only hold the non-generic interface.
        /// </summary>
        public object ValueFromObject()
        {
            return Value;
        }   
        
        public abstract bool IsValid { get; }
    }
}
