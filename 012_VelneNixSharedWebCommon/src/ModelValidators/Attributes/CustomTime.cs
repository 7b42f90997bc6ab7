/*
 * Checks that a string property holds a time written as hours, a colon and two minute digits, and
 * returns a localized error from the "Model" section otherwise. The checks run in order and the
 * first one that fails marks the value invalid. An empty or whitespace-only value also fails, so
 * the field is required as well.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using VelneNix.Shared.BusinessLayer;
using System;

namespace VelneNix.Shared.WebCommon.ModelValidators.Attributes
{
    public class CustomTime : ValidationAttribute
    {
        private const string REQUIRED_FORMAT = "{0}_{1}_TimeInvalid";

        public CustomTime()
            : base()
        {

        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            bool returnValue = true;

            string time = value as string;

            // Only the shape and the sign are checked, not ranges. For example, "9:05" and "99:99"
            // pass, "9:5" fails on the minute length, "123:00" fails on the hour length and
            // "-1:30" fails on the sign.
            if (!string.IsNullOrWhiteSpace(time))
            {
                string[] components = time.Split(':');

                int minutes = 0;

                int hours = 0;

                if (components.Length != 2)
                {
                    returnValue = false;
                }
                else if (components[1].Length != 2)
                {
                    returnValue = false;
                }
                else if (components[0].Length > 2)
                {
                    returnValue = false;
                }
                else if (!int.TryParse(components[0], out hours))
                {
                    returnValue = false;
                }
                else if (!int.TryParse(components[1], out minutes))
                {
                    returnValue = false;
                }
                else if (hours < 0 || minutes < 0)
                {
                    returnValue = false;
                }
            }
            else
            {
                returnValue = false;
            }

            if (!returnValue)
            {
                return new ValidationResult(StaticProxy.Local.GetString("Model", string.Format(REQUIRED_FORMAT, validationContext.ObjectType.Name
                    , validationContext.MemberName)));
            }

            // A null result means the value is valid.
            return null;
        }
    }
}
