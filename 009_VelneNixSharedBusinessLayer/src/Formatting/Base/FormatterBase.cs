/*
 * Generic base for two-way conversion between a value of type T and text; derived classes
 * implement ValueToString and StringToValue using the read-only Format and FormatProvider fixed at
 * construction.
 */
#region Using Directives

using System;
using VelneNix.Shared.BusinessLayer.Formatting.Interfaces;

#endregion

namespace VelneNix.Shared.BusinessLayer.Formatting.Base
{
  public abstract class FormatterBase<T> : IFormatter
  {
    #region Class Members

    private string format;
    private IFormatProvider formatProvider;

    #endregion

    #region Constructors

    /// <summary>
    /// Leaves Format and FormatProvider null; the derived formatters use the other constructor.
    /// </summary>
    public FormatterBase()
    {
    }

    public FormatterBase(string format, IFormatProvider formatProvider)
    {
      this.format = format;
      this.formatProvider = formatProvider;
    }

    #endregion

    #region Properties

    public string Format => format;

    public IFormatProvider FormatProvider => formatProvider;

    #endregion

    #region Abstract Methods

    public abstract string ValueToString(T value);

    public abstract T StringToValue(string str);

    #endregion
  }
}
