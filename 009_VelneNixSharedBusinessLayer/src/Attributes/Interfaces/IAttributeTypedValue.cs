/*
 * Splits typed values into a non-generic view, usable without knowing T, and a generic view that
 * adds the typed value and out-parameter conversions.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Attributes.Interfaces
{
    public interface IAttributeTypedValue
    {
        string ToFormattedString();
        object ValueFromObject();
        Type Type { get; }

        bool TryValueFromObject(object obj);
        bool TryValueFromString(string str);

        bool IsValid { get; }
    }

    public interface IAttributeTypedValue<T> : IAttributeTypedValue
    {
        T Value { get; }

        bool TryValueFromObject(object obj, out T result);
        bool TryValueFromString(string str, out T result);
    }
}
