/*
 * Joins phone parts: ("49","30","123") gives "+49 30 123", and both codes non-null, even if empty,
 * pick this full format; only an area or country code gives "30 123" or "49 123" without a plus;
 * an empty number gives null.
 */
namespace VelneNix.Shared.WebCommon.Helpers
{
    public static class PhoneNumberHelper
    {
        public const string PHONE_NUMBER_FULL_FORMAT = "+{0} {1} {2}";
        public const string LOCAL_PHONE_NUMBER = "{0} {1}";

        public static string GetFullPhoneNumber(string countryCode, string areaCode, string phoneNumber)
        {
            return string.IsNullOrEmpty(phoneNumber) ? null
                    : countryCode != null && areaCode != null ? string.Format(PHONE_NUMBER_FULL_FORMAT, countryCode, areaCode, phoneNumber)
                    : !string.IsNullOrEmpty(areaCode) ? string.Format(LOCAL_PHONE_NUMBER, areaCode, phoneNumber)
                    : !string.IsNullOrEmpty(countryCode) ? string.Format(LOCAL_PHONE_NUMBER, countryCode, phoneNumber) : phoneNumber;
        }        
    }
}
