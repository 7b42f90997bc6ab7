namespace VelneNix.Shared.ServiceLayer.Principals
{
    using System;
    using VelneNix.Shared.BusinessLayer.Principals;

    /// <summary>
    /// Static façade whose methods pass their arguments unchanged to ProxyProvider and add no
    /// behaviour of their own.
    /// </summary>
    public static class SlProxyProvider
    {
        #region methods

        /// <summary>
        /// Encrypts a password to be used in validation on the Application Server. It is the first step of a two-step encryption process.
        /// </summary>
        /// <param name="username">The username</param>
        /// <param name="password">The password to encrypt</param>
        /// <returns>The encrypted Base64 String</returns>
        public static string EncryptPassword(String username, String password)
        {
            return ProxyProvider.EncryptPassword(username, password);
        }


        /// <summary>
        /// Encrypts a string with a specific key encoding.
        /// </summary>
        /// <param name="text">The plain text to be encrypted</param>
        /// <param name="publicXmlKey">Public key in XML</param>
        /// <returns>The encrypted Base64 String</returns>
        public static string EncryptText(String text, Int32 size, String publicXmlKey)
        {
            return ProxyProvider.EncryptText(text, size, publicXmlKey);
        }


        /// <summary>
        /// Decrypts a string with a specific key encoding and returns it.
        /// </summary>
        /// <param name="text">The encrypted text to be decrypted</param>
        /// <param name="privateAndPublicXmlKey">Private and Public key in XML</param>
        /// <returns>The decrypted Base64 String</returns>
        public static string DecriptText(String text, Int32 size, String privateAndPublicXmlKey)
        {
            return ProxyProvider.DecryptText(text, size, privateAndPublicXmlKey);
        }


        /// <summary>
        /// Encrypts a string with DES algorithm.
        /// </summary>
        /// <param name="toEncrypt">The plain text to be encrypted</param>
        /// <returns>The encrypted Base64 String</returns>
        public static String EncryptDES(String toEncrypt)
        {
            return ProxyProvider.EncryptDES(toEncrypt);
        }


        /// <summary>
        /// Decrypts a string with DES algorithm and returns it.
        /// </summary>
        /// <param name="toDecrypt">The encrypted text to be decrypted</param>
        /// <returns>The decrypted Base64 String</returns>
        public static String DecryptDES(String toDecrypt)
        {
            return ProxyProvider.DecryptDES(toDecrypt);
        }

        #endregion
    }
}
