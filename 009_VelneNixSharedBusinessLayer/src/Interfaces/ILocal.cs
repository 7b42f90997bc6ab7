/*
 * Reads a string by resource name and key, optionally for a given culture.
 */
using System;
using System.Globalization;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ILocal
    {
        String GetString(String resourceName, String key  );
        String GetString(String resourceName, String key, CultureInfo cultureInfo);
    }
}
