/*
 * Two-way text conversion for decimal? in which null and empty text correspond and unparseable
 * text returns null.
 */
#region Using Directives

using System;
using System.Globalization;
using VelneNix.Shared.BusinessLayer.Formatting.Base;

#endregion

namespace VelneNix.Shared.BusinessLayer.Formatting.Formatters
{
  /// <summary>
  /// Formats and parses decimal? using the Format and FormatProvider passed in, which default to
  /// "c" and the invariant culture.
  /// </summary>
  public class DefaultNullableDecimalFormatter : FormatterBase<decimal?>
  {
    #region Constructors

    public DefaultNullableDecimalFormatter()
      : this("c", CultureInfo.InvariantCulture)
    {
    }

    public DefaultNullableDecimalFormatter(string format, IFormatProvider formatProvider)
      : base(format, formatProvider)
    {
    }

    #endregion

    #region Public Methods

    public override string ValueToString(decimal? value)
    {
      if (!value.HasValue)
        return string.Empty;

      // With the defaults, "c" under the invariant culture uses the generic currency sign and two
      // decimals, so 1234.5 gives "¤1,234.50"; further decimal digits are rounded away.
      return value.Value.ToString(Format, FormatProvider);
    }

    public override decimal? StringToValue(string str)
    {
      if (string.IsNullOrEmpty(str))
        return null;
      // NumberStyles.Any accepts currency signs, group separators and parentheses, so the currency
      // text written above parses back.
      if (decimal.TryParse(str, NumberStyles.Any, FormatProvider, out var result))
        return result;

      return null;
    }

    #endregion
  }
}
