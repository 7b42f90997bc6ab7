/*
 * Converts bool? to and from text, pairing null with the empty string in both directions.
 */
#region Using Directives

using System;
using System.Globalization;
using VelneNix.Shared.BusinessLayer.Formatting.Base;

#endregion

namespace VelneNix.Shared.BusinessLayer.Formatting.Formatters
{
  public class DefaultNullableBooleanFormatter : FormatterBase<bool?>
  {
    #region Constructors

    public DefaultNullableBooleanFormatter()
      : this(string.Empty, CultureInfo.InvariantCulture)
    {
    }

    public DefaultNullableBooleanFormatter(string format, IFormatProvider formatProvider)
      : base(format, formatProvider)
    {
    }

    #endregion

    #region Public Methods

    public override string ValueToString(bool? value)
    {
      if (!value.HasValue)
        return string.Empty;

      // bool.ToString ignores the provider, and Format is not used, so the result is "True" or
      // "False".
      return value.Value.ToString(FormatProvider);
    }

    public override bool? StringToValue(string str)
    {
      if (string.IsNullOrEmpty(str))
        return null;
      // TryParse accepts "true" or "false" in any case with surrounding whitespace; unparseable
      // text returns null, the same as empty input.
      if (bool.TryParse(str, out var result))
        return result;

      return null;
    }

    #endregion
  }
}
