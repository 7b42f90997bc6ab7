namespace VelneNix.Shared.BusinessLayer.Shared
{
    /// <summary>
    /// Defines many constant values
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The unique key format to be used when making an unique key for <see cref="Interfaces.ISortedDictionary{TKey,TValue}"/>.
        /// </summary>
        public const string UNIQUE_KEY_FORMAT = "{0}_";
        /// <summary>
        /// Character used to unique key separator
        /// </summary>
        public const char UNIQUE_KEY_SEPARATOR = '_';
        /// <summary>
        /// True flag Y character
        /// </summary>
        public const string TRUE_Y = "Y";
        /// <summary>
        /// False flag N character
        /// </summary>
        public const string FALSE_N = "N";
        /// <summary>
        /// False flag I character
        /// </summary>
        public const string FALSE_I = "I";
        /// <summary>
        /// True flag A character
        /// </summary>
        public const string TRUE_A = "A";
        /// <summary>
        /// Api datetime format
        /// </summary>
        public const string API_DATE_TIME_FORMAT = "ddMMyyyy H:mm:ss";
        /// <summary>
        /// Wrong number of parameters reported by SqlParametersExtensions
        /// </summary>
        public const string WRONG_NUMBER_OF_PARAMETERS = "Wrong number of parameters!";
        /// <summary>
        /// Address field separator
        /// </summary>
        public const char ADDRESS_SEPARATOR = '\a';
    }
}
