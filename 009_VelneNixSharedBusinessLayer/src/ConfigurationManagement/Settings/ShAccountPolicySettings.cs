namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using System.Xml.Serialization;

    /// <summary>
    /// Account policy which defines password complexity, duration, lock
    /// </summary>
    [XmlRoot("AccountPolicy")]
    [System.Serializable]
    public class ShAccountPolicySettings
    {
        #region Fields

        /// <summary>
        /// Minimum lenth of password
        /// </summary>
        private int minimumPasswordLength = 8;

        /// <summary>
        /// Account lock length which each incorect password
        /// </summary>
        private int accountLockoutThreshold = 3;

        /// <summary>
        /// Comma separated list of passwords which are not allowed.
        /// </summary>
        private string passwordInvalid = "password,passw0rd,password1,administrator1";

        /// <summary>
        /// Gets or sets password expirity
        /// </summary>
        private double minimumPasswordAge;

        /// <summary>
        /// Gets or sets account lockout threshold
        /// </summary>
        private int accountLockoutDuration;

        /// <summary>
        /// Gets or sets maximum password age
        /// </summary>
        private int maximumPasswordAge;

        /// <summary>
        /// Gets or sets a value indicating whether support windows autentication
        /// </summary>
        private bool windowsAutentication;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets maximum password age
        /// </summary>
        public int MaximumPasswordAge
        {
            // No range is enforced; any integer read from the configuration is kept as is.
            get { return this.maximumPasswordAge; }
            set { this.maximumPasswordAge = value; }
        }

        /// <summary>
        /// Gets or sets account lockout threshold
        /// </summary>
        public int AccountLockoutDuration
        {
            // Despite the field comment, this is the lockout duration; the threshold is
            // AccountLockoutThreshold below.
            get { return this.accountLockoutDuration; }
            set { this.accountLockoutDuration = value; }
        }

        /// <summary>
        /// Gets or sets password expirity
        /// </summary>
        public double MinimumPasswordAge
        {
            // A double, unlike the other ages, so fractional values survive serialization.
            get { return this.minimumPasswordAge; }
            set { this.minimumPasswordAge = value; }
        }
        /// <summary>
        /// Gets or sets formating in invalid password
        /// </summary>
        public string PasswordInvalid
        {
            // Defaults to a comma-separated list; an element present in the file replaces the
            // whole default list rather than adding to it.
            get { return passwordInvalid; }
            set { passwordInvalid = value; }
        }

        /// <summary>
        /// Gets or sets password complexity.
        /// </summary>
        public string PasswordComplexity
        {
            // No default is set, so this stays null when the file has no such element.
            get { return this.passwordComplexity; }
            set { this.passwordComplexity = value; }
        }

        /// <summary>
        /// Gets or sets minimum password lenth.
        /// </summary>
        public int MinimumPasswordLength
        {
            // Defaults to 8 when the serialized file omits the element, because the field
            // initializer runs before deserialization.
            get { return this.minimumPasswordLength; }
            set { this.minimumPasswordLength = value; }
        }

        /// <summary>
        /// Gets or sets account lockout threshold.
        /// </summary>
        public int AccountLockoutThreshold
        {
            // Defaults to 3 when the element is missing from the configuration.
            get { return this.accountLockoutThreshold; }
            set { this.accountLockoutThreshold = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether support windows autentication
        /// </summary>
        public bool WindowsAuthentication
        {
            // Serialized as WindowsAuthentication, although the backing field is spelled
            // windowsAutentication.
            get { return this.windowsAutentication; }
            set { this.windowsAutentication = value; }
        }

        /// <summary>
        /// Gets or sets password complexity
        /// </summary>
        private string passwordComplexity;
        #endregion
    }
}
