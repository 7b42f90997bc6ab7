/*
 * Converts DateTime? to and from text using Format and FormatProvider, which default to the short
 * date pattern "d" of the invariant culture; null and the empty string map to each other.
 */
#region Using Directives

using System;
using System.Globalization;
using VelneNix.Shared.BusinessLayer.Formatting.Base;

#endregion

namespace VelneNix.Shared.BusinessLayer.Formatting.Formatters
{
  public class DefaultNullableDateTimeFormatter : FormatterBase<DateTime?>
  {
    #region Constructors

    public DefaultNullableDateTimeFormatter()
      : this(@"d", CultureInfo.InvariantCulture)
    {
    }

    public DefaultNullableDateTimeFormatter(string format, IFormatProvider formatProvider)
      : base(format, formatProvider)
    {
    }

    #endregion

    #region Public Methods

    public override string ValueToString(DateTime? value)
    {
      if (!value.HasValue)
        return string.Empty;

      // With "d" the time of day is dropped, so a round trip returns the date at midnight.
      return value.Value.ToString(Format, FormatProvider);
    }

    public override DateTime? StringToValue(string str)
    {
      if (string.IsNullOrEmpty(str))
        return null;
      // Parsing uses FormatProvider, so text written by ValueToString reads back with the same
      // culture rules.
      if (DateTime.TryParse(str, FormatProvider, DateTimeStyles.None, out var result))
        return result;
      // Text that does not parse yields null instead of throwing.
      return null;
    }

    #endregion
  }
}
