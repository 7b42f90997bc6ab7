/*
 * Property attribute that holds either a fixed availability flag or the name of an XML setting.
 * Each constructor sets at most one of them and leaves the other at false or null, so a reader can
 * tell which form was used.
 */
using System;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class InvisibleIfAttribute : Attribute
    {
        private bool propertyAvailable;
        private string xmlSettingName;

        public bool PropertyAvailable
        {
            get { return propertyAvailable; }
            set { propertyAvailable = value; }
        }

        public string XmlSettingName
        {
            get { return xmlSettingName; }
            set { xmlSettingName = value; }
        }

        public InvisibleIfAttribute()
        {
        }

        public InvisibleIfAttribute(bool available)
        {
            PropertyAvailable = available;
        }

        public InvisibleIfAttribute(string setting)
        {
            XmlSettingName = setting;
        }
    }
}
