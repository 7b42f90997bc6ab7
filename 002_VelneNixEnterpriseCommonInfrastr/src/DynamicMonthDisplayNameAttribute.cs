/*
 * Attribute that carries an integer month offset in CurrentMonthSubstruction, which is zero unless
 * set.
 */
using System;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    public class DynamicMonthDisplayNameAttribute : Attribute
    {
        private int currentMonthSubstruction = 0;

        public int CurrentMonthSubstruction
        {
            get { return currentMonthSubstruction;  }
            set { currentMonthSubstruction = value; }
        }
    }
}
