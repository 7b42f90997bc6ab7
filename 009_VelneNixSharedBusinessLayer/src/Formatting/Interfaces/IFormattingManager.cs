/*
 * Supplies one formatter for each of four nullable types, plus a general conversion of any object
 * to a string.
 */
using VelneNix.Shared.BusinessLayer.Formatting.Base;
using System;

namespace VelneNix.Shared.BusinessLayer.Formatting.Interfaces
{
    public interface IFormattingManager
    {
        FormatterBase<DateTime?> NullableDateTimeFormatter { get; }
        FormatterBase<int?> NullableIntegerFormatter { get; }
        FormatterBase<decimal?> NullableDecimalFormatter { get; }
        FormatterBase<bool?> NullableBooleanFormatter { get; }

        String ObjectToString(object value);
    }
}
