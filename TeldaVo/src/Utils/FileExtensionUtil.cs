/*
 * Registers a file extension under HKEY_CLASSES_ROOT and links it to a ProgID with a description,
 * an icon and an open command. Keys that already exist are left untouched, and every exception,
 * such as one from missing registry rights, is swallowed, so the call can quietly do nothing.
 */
using System;
using Microsoft.Win32;

namespace TeldaVo.Utils
{
	class FileExtensionUtil
	{
		public static void Register(string extension, string progId,
			string description, string executeable, string iconFile,
                int iconIdx)
		{
		    try
		    {
				if ( extension.Length > 0 )
				{
					// For example, "xyz" becomes ".xyz".
					if ( extension[0] != '.' )
						extension = "." + extension;
					// The mapping is written only when the extension key is absent, so an
					// extension already mapped to another ProgID keeps that mapping.
					using (RegistryKey r = Registry.ClassesRoot.OpenSubKey(extension))
						if (r == null)
							using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(extension))
								k.SetValue(string.Empty, progId);

					// The whole ProgID subtree is written only if the ProgID is missing, so a new
					// executable path never updates an existing entry.
					using (RegistryKey r = Registry.ClassesRoot.OpenSubKey(progId))
						if (r == null)
							using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(progId))
					    {
							k.SetValue(string.Empty, description);

							// For example, icon file app.exe with index 0 is stored as "app.exe",0
							// with the quotes.
							using (RegistryKey i = k.CreateSubKey("DefaultIcon"))
							    i.SetValue(string.Empty, string.Format("\"{0}\",{1}", iconFile, iconIdx));

							// The shell replaces %1 with the path of the file being opened.
							using (RegistryKey l = k.CreateSubKey(@"shell\open\command"))
	                            l.SetValue(string.Empty, string.Format("\"{0}\" \"%1\"", executeable));

	                    }
				}
		    }
		    catch(Exception)
		    {
		        // ignore
		    }
		}
	}
}
