using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;

namespace TeldaVo.Utils
{
    class ErrorTexts
    {
        // The string from the Error Resource ia added to the error if available
        // The 2'nd parameter is a default string
        // returns the string formated as, key, theError
        public static ResourceManager resMan ;

        /// <summary>
        /// Always returns "key, text"; when the key has no resource or the lookup throws, the text
        /// is defaultString, e.g. "E12, " + defaultString.
        /// </summary>
        public static string GetText(String key, String defaultString)
        {
           	string s = key + ", " ;
        	CultureInfo theCultureInfo = Thread.CurrentThread.CurrentUICulture;
        	string text = null ;
        	try
        	{
				// The manager is created lazily and kept in a public static field, so it can also
				// be replaced from outside.
				if ( resMan == null)
				{					
					resMan = new ResourceManager ("TeldaVo.Utils.ErrorTexts",  Assembly.GetExecutingAssembly()) ;
				}
				text = resMan.GetString(key, theCultureInfo) ;
        	}
        	catch ( Exception )
        	{
        	}
        	
        	if ( text == null)
        		text = defaultString ;
        	s = s + text ;        
        	return s ;
        }
    }
}
