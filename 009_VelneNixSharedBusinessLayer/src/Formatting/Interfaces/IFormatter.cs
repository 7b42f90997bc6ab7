/*
 * Pairs a format string with a format provider.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Formatting.Interfaces
{
    public interface IFormatter
    {
        string Format { get; }
        IFormatProvider FormatProvider { get; }
    }
}
