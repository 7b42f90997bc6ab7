/*
 * Builds random passwords from a cryptographic random number generator. The first three characters
 * are one capital, one digit and one lowercase letter, in that order, and the rest are drawn from
 * the mixed letter-and-digit pool until the requested length is reached. The parameterless
 * constructor sets the length to 48.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    public class DefaultPasswordGenerator : IPasswordGenerator
    {
        public const int DEFAULT_PASSWORD_LENGTH = 48;

        /// <summary>
        /// Digits are in this pool as well, so characters after the third can be letters or digits.
        /// </summary>
        private static readonly char[] letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890".ToCharArray();
        private static readonly char[] digits = "1234567890".ToCharArray();
        private static readonly char[] caps = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        private static readonly char[] lowercaseLetters = "abcdefghijklmnopqrstuvwxyz".ToCharArray();
        

        /// <summary>
        /// Created once per instance and used by every NextIndex call.
        /// </summary>
        private RandomNumberGenerator rnd;
        private int passwordLength;

        public DefaultPasswordGenerator()
            : this(DEFAULT_PASSWORD_LENGTH)
        {
        }

        public DefaultPasswordGenerator(int passwordLength)
        {
            rnd = RandomNumberGenerator.Create();
            this.passwordLength = passwordLength;
        }

        public string GeneratePassword()
        {
            return GeneratePassword(passwordLength);
        }

        /// <summary>
        /// With a length of three or less the loop adds nothing, so the result is still three
        /// characters; a length of 1 gives three characters, not one.
        /// </summary>
        public string GeneratePassword(int length)
        {
            //It is necessary that at least the password contains 1 Cap letter, 1 digit, 1 lowercase letter and n-3 random characters.
            string password = string.Empty;
            password += caps[NextIndex(caps.Length)].ToString();
            password += digits[NextIndex(digits.Length)].ToString();
            password += lowercaseLetters[NextIndex(lowercaseLetters.Length)].ToString();

            while (password.Length < length)
            {
                password += letters[NextIndex(letters.Length)].ToString();
            }
            return password;
        }

        private int NextIndex(int maxValue)
        {
            byte[] buffer = new byte[4];
            rnd.GetBytes(buffer);
            // Takes four random bytes as an unsigned 32-bit value and reduces it modulo maxValue,
            // giving an index from 0 to maxValue - 1; for digits, maxValue 10 maps any value into
            // 0–9.
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)maxValue);
        }

        /// <summary>
        /// Shown by DefaultRolloutClient.ToVerboseString when it prints the generator.
        /// </summary>
        public override string ToString()
        {
            return "Default Password Generator";
        }
    }
}
