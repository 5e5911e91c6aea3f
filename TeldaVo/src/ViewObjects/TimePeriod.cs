/*
 * Wraps a changeable period length and turns it into localized text looked up in the application's
 * resource strings.
 */
using System;
using System.Text;
using ZalraNo;

namespace TeldaVo.ViewObjects
{
    public class TimePeriod
    {
        private TimePeriodType type = TimePeriodType.ONE_DAY;
        public TimePeriodType Type
        {
            get {
                return this.type;
            }
            set {
                this.type = value;
            }
        }
        public TimePeriod(TimePeriodType type)
        {
            this.type = type;
        }
        public override string ToString()
        {
            string retVal = AppTextsCalrevel.UNKNOWN;
            try
            {
                // The enum member name is the resource key, so ONE_DAY looks up the key ONE_DAY,
                // and renaming a member changes its key. Only a thrown exception keeps the UNKNOWN
                // fallback.
                retVal = AppTextsCalrevel.ResourceManager.GetString(System.Enum.GetName(
                    typeof(TimePeriodType), this.type));
            }
            catch { }
            return retVal;
        }
        public enum TimePeriodType
        {
            ONE_HOUR, ONE_DAY, ONE_MONTH, ONE_YEAR
        }
    }
}
