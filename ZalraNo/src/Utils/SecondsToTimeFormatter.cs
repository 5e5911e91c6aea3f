/*
 * Seven format providers for String.Format: each returns itself from GetFormat when asked for
 * ICustomFormatter, so the framework then calls its Format for every placeholder. Five of them
 * split on the placeholder's format string: with none, the expected type gets a special rendering,
 * mostly through a Parser helper; with one, a standard ToString under CurrentUICulture. Arguments
 * of other types go to their own IFormattable.ToString, or to plain ToString, which throws for a
 * null argument.
 */
using System;
using System.Threading;
using ZalraNo.Parsing;

namespace ZalraNo.Utils
{
    public class SecondsToTimeFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// int and decimal are turned into double first so they also take the seconds path, e.g.
        /// int 90 becomes 90.0 for Parser.SecondsToTimeString; long, float and other numeric types
        /// are not converted and use the IFormattable branch.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is decimal)
            {
                arg = decimal.ToDouble((decimal)arg);
            }
            if (arg is int)
            {
                arg = (double)(int)arg;
            }

            if (arg is double)
            {
                if (String.IsNullOrEmpty(format))
                {
                    return Parser.SecondsToTimeString((double)arg);
                }
                else
                {
                    // A format such as "F1" prints the number itself, not a time, under the
                    // current UI culture rather than CurrentCulture.
                    return ((double)arg).ToString(format, Thread.CurrentThread.CurrentUICulture);
                }
            }

            else if (arg is IFormattable)
            {
                // formatProvider is this formatter; built-in types ask it for NumberFormatInfo or
                // DateTimeFormatInfo, get null from GetFormat, and fall back to the current
                // culture.
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }


    }


    public class SecondsToTimeShortFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Only double is special-cased here; int and decimal arguments reach the IFormattable
        /// branch and print as ordinary numbers, not as a short time.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is double)
            {
                if (String.IsNullOrEmpty(format))
                {
                    return Parser.SecondsToTimeStringShort((double)arg);
                }
                else
                {
                    return ((double)arg).ToString(format, Thread.CurrentThread.CurrentUICulture);
                }
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }


    }

    public class DateTimeWithMilliSecFormatter : IFormatProvider, ICustomFormatter
    {
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is DateTime)
            {
                if (String.IsNullOrEmpty(format))
                {

                    return Parser.DateTimeToString((DateTime)arg, true);
                }
                else
                {
                    return ((DateTime)arg).ToString(format, Thread.CurrentThread.CurrentUICulture);
                }
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }
    }

    public class DateTimeAdapted : IFormatProvider, ICustomFormatter
    {
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is DateTime)
            {
                if (String.IsNullOrEmpty(format))
                {
                    return Parser.DateTimeToStringAdapted((DateTime)arg);
                }
                else
                {
                    return ((DateTime)arg).ToString(format, Thread.CurrentThread.CurrentUICulture);
                }
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }
    }


    public class DateTime_End7Days_Formatter : IFormatProvider, ICustomFormatter
    {
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is DateTime)
            {
                if (String.IsNullOrEmpty(format))
                {
                    DateTime end = (DateTime)arg;
                    // An end before the year 2000 returns the default DateTime as a short date
                    // instead of a range; otherwise the range reaches seven days back, so an end
                    // on day 15 of a month gives a start on day 8, both in the current culture's
                    // short date pattern, while the explicit-format branch uses CurrentUICulture.
                    if (end < new DateTime(2000, 1, 1))
                    {
                        return new DateTime().ToString("d");
                    }
                    DateTime start = end.AddDays(-7);
                    return String.Format("{0} - {1}", start.ToString("d"), end.ToString("d"));
                }
                else
                {
                    return ((DateTime)arg).ToString(format, Thread.CurrentThread.CurrentUICulture);
                }
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }
    }

    public class DoubleToUnitStringFormatter : IFormatProvider, ICustomFormatter
    {
        /// <summary>
        /// Clone gives this instance its own writable copy of Parser.NfiView, so setting
        /// NumberDecimalDigits here leaves the shared object unchanged; the field initializer runs
        /// before the constructor bodies, so noOfDecimals overrides the copied value.
        /// </summary>
        System.Globalization.NumberFormatInfo doubleFormatter = ((System.Globalization.NumberFormatInfo)Parser.NfiView.Clone());

        public DoubleToUnitStringFormatter()
        {
        }

        public DoubleToUnitStringFormatter(int noOfDecimals) : this()
        {
            this.doubleFormatter.NumberDecimalDigits = noOfDecimals;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is double)
            {
                // The placeholder's format string goes straight on as the second argument of
                // Parser.DoubleToUnit, the position HourValue uses for the unit, so "{0:Wh}" hands
                // over "Wh"; doubles never get a standard numeric format here.
                return Parser.DoubleToUnit((double)arg, format, true, this.doubleFormatter);
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }
    }

    public class PercentStringFormatter : IFormatProvider, ICustomFormatter
    {

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // NaN renders as an empty string; any other double uses the "N" pattern of
            // Parser.NfiView with " %" appended and no scaling, so 12.5 shows as 12.5 with that
            // pattern's decimals, not 1250; the placeholder's format string is ignored for
            // doubles.
            if (arg is double)
            {
                double val = (double)arg;
                if (double.IsNaN(val))
                {
                    return string.Empty;
                }
                return val.ToString("N", Parser.NfiView) + " %";
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else
            {
                return arg.ToString();
            }
        }

        public object GetFormat(Type formatType)
        {
            return (formatType == typeof(ICustomFormatter)) ? this : null;
        }
    }

}
