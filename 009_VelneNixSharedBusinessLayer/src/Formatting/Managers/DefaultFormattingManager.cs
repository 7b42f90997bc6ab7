/*
 * Turns any value into display text by sending dates, integers, decimals and booleans to one
 * replaceable formatter each and using ToString for everything else. The constructor installs the
 * default nullable formatters. Each property lets a caller swap in a formatter before
 * ObjectToString is used.
 */
#region Using Directives

using System;
using VelneNix.Shared.BusinessLayer.Formatting.Base;
using VelneNix.Shared.BusinessLayer.Formatting.Formatters;
using VelneNix.Shared.BusinessLayer.Formatting.Interfaces;

#endregion

namespace VelneNix.Shared.BusinessLayer.Formatting.Managers
{
  public class DefaultFormattingManager : IFormattingManager
  {
    #region Class Members

    private FormatterBase<DateTime?> nullableDateTimeFormatter;
    private FormatterBase<int?> nullableIntFormatter;
    private FormatterBase<decimal?> nullableDecimalFormatter;
    private FormatterBase<bool?> nullableBooleanFormatter;

    #endregion

    #region Constructors

    public DefaultFormattingManager()
    {
      nullableDateTimeFormatter = new DefaultNullableDateTimeFormatter();
      nullableIntFormatter = new DefaultNullableIntegerFormatter();
      nullableDecimalFormatter = new DefaultNullableDecimalFormatter();
      nullableBooleanFormatter = new DefaultNullableBooleanFormatter();
    }      

    #endregion

    #region Properties

    public FormatterBase<DateTime?> NullableDateTimeFormatter
    {
      get => nullableDateTimeFormatter;
      set => nullableDateTimeFormatter = value;
    }

    public FormatterBase<int?> NullableIntegerFormatter
    {
      get => nullableIntFormatter;
      set => nullableIntFormatter = value;
    }

    public FormatterBase<decimal?> NullableDecimalFormatter
    {
      get => nullableDecimalFormatter;
      set => nullableDecimalFormatter = value;
    }

    public FormatterBase<bool?> NullableBooleanFormatter
    {
      get => nullableBooleanFormatter;
      set => nullableBooleanFormatter = value;
    }

    #endregion

    #region Public Methods

    public string ObjectToString(object value)
    {
      if (value == null)
      {
        return string.Empty;
      }

      // A boxed nullable with a value boxes as its underlying type, so a DateTime? or int?
      // argument matches these plain-type patterns; a nullable without a value arrives as null and
      // gets the empty string above.
      if (value is DateTime nullableDateTimeValue)
        return NullableDateTimeFormatter.ValueToString(nullableDateTimeValue);

      if (value is int nullableIntValue)
        return NullableIntegerFormatter.ValueToString(nullableIntValue);

      if (value is decimal nullableDecimalValue)
        return NullableDecimalFormatter.ValueToString(nullableDecimalValue);

      if (value is bool nullableBoolValue)
        return NullableBooleanFormatter.ValueToString(nullableBoolValue);

      // Types without a formatter, such as long or double, use their own ToString, which follows
      // the current culture and not the formatters' invariant default.
      return value.ToString();
    }

    #endregion
  }
}
