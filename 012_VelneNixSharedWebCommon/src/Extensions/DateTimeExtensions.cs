/*
 * Converts DateTime values between UTC and a time zone, either one passed in or the current
 * user's; each parameterless overload reads that user's zone through StaticProxy and delegates to
 * its explicit counterpart.
 */
using VelneNix.Shared.BusinessLayer;
using System;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime ConvertFromUtc(this DateTime dateTime)
        {
            return ConvertFromUtc(dateTime, StaticProxy.UserManager.CurrentUser.TimeZoneInfo);
        }

        public static DateTime ConvertFromUtc(this DateTime dateTime, TimeZoneInfo info)
        {
            // A null zone makes the conversion a no-op, so the value comes back unchanged instead
            // of throwing.
            if (info == null)
                return dateTime;

            return TimeZoneInfo.ConvertTimeFromUtc(dateTime, info);
        }

        public static DateTime? ConvertFromUtc(this DateTime? dateTime)
        {
            return ConvertFromUtc(dateTime, StaticProxy.UserManager.CurrentUser.TimeZoneInfo);
        }

        public static DateTime? ConvertFromUtc(this DateTime? dateTime, TimeZoneInfo info)
        {
            // Null dates also pass through unchanged, so callers can apply this to optional fields
            // without checking first.
            if (info == null || !dateTime.HasValue)
                return dateTime;

            return TimeZoneInfo.ConvertTimeFromUtc(dateTime.Value, info);
        }

        public static DateTime ConvertToUtc(this DateTime dateTime, TimeZoneInfo info)
        {
            if (info == null)
                return dateTime;

            // The reverse of ConvertFromUtc: the value is read as wall-clock time in the given
            // zone and shifted to UTC.
            return TimeZoneInfo.ConvertTimeToUtc(dateTime, info);
        }

        public static DateTime ConvertToUtc(this DateTime dateTime)
        {
            return ConvertToUtc(dateTime, StaticProxy.UserManager.CurrentUser.TimeZoneInfo);
        }

        public static DateTime? ConvertToUtc(this DateTime? dateTime, TimeZoneInfo info)
        {
            if (info == null || !dateTime.HasValue)
                return dateTime;

            return TimeZoneInfo.ConvertTimeToUtc(dateTime.Value, info);
        }

        public static DateTime? ConvertToUtc(this DateTime? dateTime)
        {
            return ConvertToUtc(dateTime, StaticProxy.UserManager.CurrentUser.TimeZoneInfo);
        }
    }
}
