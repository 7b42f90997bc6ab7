/*
 * Serializable settings for multi-factor authentication. They hold whether it applies to every
 * user, which channel it uses (Email unless set) and how many days a user may enable remember-me,
 * starting at zero. Each property only reads and writes its private field, with no checks.
 */
using System;
using System.Xml.Serialization;


namespace VelneNix.Enterprise.BusinessLayer.ConfigurationManagement
{
    [Serializable()]
    public class MultiFactorAuthenticationSettings
    {
        private bool isEnabledForAllUsers;
        public bool IsEnabledForAllUsers
        {
            get => isEnabledForAllUsers;
            set => isEnabledForAllUsers = value;
        }

        private Objects.User.MFAChannelType mFAChannel = Objects.User.MFAChannelType.Email;
        public Objects.User.MFAChannelType MFAChannel
        {
            get => mFAChannel;
            set => mFAChannel = value;
        }

        private int userCanEnableRememberMeForNoOfDays = 0;

        public int UserCanEnableRememberMeForNoOfDays
        {
            get => userCanEnableRememberMeForNoOfDays;
            set => userCanEnableRememberMeForNoOfDays = value;
        }
    }
}
