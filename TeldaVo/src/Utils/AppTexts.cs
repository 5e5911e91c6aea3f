/*
 * Looks up a text by key for the current thread's UI culture. It returns the given default when
 * the lookup throws or finds nothing. The shared ResourceManager is built on the first call and
 * reused afterwards.
 */
using System;
using System.Text;
using System.Windows;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Drawing.Imaging;


namespace TeldaVo.Utils
{
    class AppTexts
    {
        public static ResourceManager resMan = null;

        public static string GetText(string key,string defaultString)
        {
            String result = defaultString;
            System.Globalization.CultureInfo recentCultureInfo = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Built lazily, so later calls skip this.
                if(null == resMan)
                    resMan = new ResourceManager("TeldaVo.Utils.AppTexts", Assembly.GetExecutingAssembly());
                result = resMan.GetString(key, recentCultureInfo);
            }
            catch (Exception) { /* empty by intention */}
            if (null == result)
                result = defaultString;
            return result;
        }
    }
}
