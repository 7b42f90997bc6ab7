/*
 * Two-way text conversion for int? in which null and empty text correspond.
 */
#region Using Directives

using System;
using System.Globalization;
using VelneNix.Shared.BusinessLayer.Formatting.Base;

#endregion

namespace VelneNix.Shared.BusinessLayer.Formatting.Formatters
{
  /// <summary>
  /// Formats and parses int? using the Format and FormatProvider passed in, which default to "D"
  /// and the invariant culture.
  /// </summary>
  public class DefaultNullableIntegerFormatter : FormatterBase<int?>
  {
    #region Constructors

    public DefaultNullableIntegerFormatter()
      : this("D", CultureInfo.InvariantCulture)
    {
    }

    public DefaultNullableIntegerFormatter(string format, IFormatProvider formatProvider)
      : base(format, formatProvider)
    {
    }

    #endregion

    #region Public Methods

    public override string ValueToString(int? value)
    {
      if (!value.HasValue)
        return string.Empty;

      // "D" gives plain digits with a leading minus for negatives, so -42 gives "-42".
      return value.Value.ToString(Format, FormatProvider);
    }

    public override int? StringToValue(string str)
    {
      if (string.IsNullOrEmpty(str))
        return null;

      // NumberStyles.Any also accepts group separators, so "1,000" gives 1000; text outside the
      // int range fails and returns null.
      if (int.TryParse(str, NumberStyles.Any, FormatProvider, out var result))
        return result;

      return null;
    }

    #endregion
  }
}
