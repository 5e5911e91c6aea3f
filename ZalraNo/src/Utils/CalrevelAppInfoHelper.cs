/*
 * Defines the suite's executable names, display names and installer file names, and maps them to
 * their CA-mode counterparts. GetCommonAppDir and GetLocalAppDir return a folder named by mode
 * under the machine-wide or per-user application data folder, creating it if needed.
 * GetLicenseFilePath builds on the machine-wide folder. GetCAIxralinName translates a display or
 * installer name. GetInstalledPathFromRegistry turns an executable name into a registry value name
 * and reads the install path under HKLM\SOFTWARE. The constants are the keys these lookups match
 * on, so any other name is rejected or passed through.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace ZalraNo.Utils
{
    public static class CalrevelAppInfoHelper
    {
        /// <summary>
        /// Executable file names; GetInstalledPathFromRegistry matches its argument against exactly
        /// these strings.
        /// </summary>
        public const string MPQCONTROLLER_EXE = "MeterConfig.exe";
        public const string VIEWER_EXE = "StartTeldaVo.exe";
        public const string METDACMONITOR_EXE = "MetDacMonitor.exe";
        public const string METDAC_EXE = "MetDac.exe";
        public const string HF_CONTROLLER_EXE = "HF Controller.exe";
        public const string DB_VIEWER_EXE = "RunDBViewer.exe";
        public const string SC_CONTROLLER_EXE = "SC_Controller.exe";
        public const string METADMIN_EXE = "MetAdmin.exe";

        /// <summary>
        /// Display names, each of which GetCAIxralinName maps to a CA-mode name.
        /// </summary>
        public const string MPQCONTROLLER_NAME = "Calrevel PQ Controller";
        public const string VIEWER_NAME = "Calrevel PQ Viewer";
        public const string METDACMONITOR_NAME = "Calrevel MetDac Monitor";
        public const string METDAC_NAME = "Calrevel MetDac Multiple Port";
        public const string HF_CONTROLLER_NAME = "Calrevel HF Controller";
        public const string DB_VIEWER_NAME = "Calrevel Db Viewer";
        public const string SC_CONTROLLER_NAME = "Calrevel SC Controller";
        public const string METADMIN_NAME = "Calrevel MetAdmin";

        /// <summary>
        /// Installer file names, which GetCAIxralinName also translates.
        /// </summary>
        public const string MSI_MPQCONTROLLER = "SetupMPQController.msi";
        public const string MSI_VIEWER = "SetupCalrevelPQViewer.msi";
        public const string MSI_METDAC = "SetupMetDacService.msi";
        public const string MSI_METDAC_MONITOR = "SetupMetDacMonitor.msi";
        public const string MSI_DB_VIEWER = "SetupDBViewer.msi";
        public const string MSI_SCCONTROLLER = "SetupSCController.msi";
        public const string MSI_METADMIN = "SetupMetAdmin.msi";


        /// <summary>
        /// Uses the all-users application data folder. The folder exists on return, and a failed
        /// creation, for example for lack of permission, throws.
        /// </summary>
        public static string GetCommonAppDir(bool caVersion)
        {
            string dirName = caVersion ? "CA Ixralin" : "Calrevel";
            //create directory
            //get folder 
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), dirName);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>
        /// Calling this creates the common folder as a side effect if it is missing.
        /// </summary>
        public static string GetLicenseFilePath(bool caVersion)
        {
            return Path.Combine(GetCommonAppDir(caVersion), "gd.txt");
        }

        /// <summary>
        /// Same as GetCommonAppDir, but under the current user's local application data folder.
        /// </summary>
        public static string GetLocalAppDir(bool caVersion)
        {
            string dirName = caVersion ? "CA Ixralin" : "Calrevel";
            //create directory
            //get folder 
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), dirName);
            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>
        /// Throws for any name that has no CA-mode mapping.
        /// </summary>
        public static string GetCAIxralinName(string calrevelName)
        {
            try
            {
                return GetCAIxralinName(calrevelName, false);
            }
            catch
            {
                throw;
            }
        }

        public static string GetCAIxralinName(string calrevelName, bool defaultToCalrevel)
        {
            // Comparisons use string.Equals, which is exact and case-sensitive. For example, the
            // viewer installer constant maps to "SetupQualView.msi", while the same name in lower
            // case falls through to the last branch. A null calrevelName throws
            // NullReferenceException here.
            if (calrevelName.Equals(MPQCONTROLLER_NAME))
                return "E-Qual Premium";
            else if (calrevelName.Equals(VIEWER_NAME))
                return "Qual-View";
            else if (calrevelName.Equals(METDACMONITOR_NAME))
                return "CADac Monitor";
            else if (calrevelName.Equals(METDAC_NAME))
                return "CADac Multiple Port";
            else if (calrevelName.Equals(HF_CONTROLLER_NAME))
                return "E-Qual PLC";
            else if (calrevelName.Equals(DB_VIEWER_NAME))
                return "Qual-DbView";
            else if (calrevelName.Equals(METADMIN_NAME))
                return "CA Admin";
            else if (calrevelName.Equals(SC_CONTROLLER_NAME))
                return "Qual-SRTc";
            else if (calrevelName.Equals(MSI_MPQCONTROLLER))
                return "SetupEQualPremium.msi";
            else if (calrevelName.Equals(MSI_VIEWER))
                return "SetupQualView.msi";
            else if (calrevelName.Equals(MSI_METDAC))
                return "SetupCADacService.msi";
            else if (calrevelName.Equals(MSI_METDAC_MONITOR))
                return "SetupCADacMonitor.msi";
            else if (calrevelName.Equals(MSI_DB_VIEWER))
                return "SetupQualDbView.msi";
            else if (calrevelName.Equals(MSI_METADMIN))
                return "SetupCAAdmin.msi";
            else if (calrevelName.Equals(MSI_SCCONTROLLER))
                return "SetupQualSRTc.msi";
            else
            {
                // With defaultToCalrevel the unknown name comes back unchanged instead of throwing.
                if (defaultToCalrevel)
                    return calrevelName;
                else
                    throw new Exception("No CA Ixralin name implemented for " + calrevelName);
            }
        }

        /// <summary>
        /// Reads the non-CA registry value and throws for an unknown executable name.
        /// </summary>
        public static string GetInstalledPathFromRegistry(string exeName)
        {
            try
            {
                return GetInstalledPathFromRegistry(exeName, false);
            }
            catch
            {
                throw;
            }
        }

        public static string GetInstalledPathFromRegistry(string exeName, bool caMode)
        {
            string path = null;
            string registryKey = "";
            // Each known executable has one registry value name per mode, and the case labels
            // match exactly and case-sensitively. For example, METDAC_EXE in CA mode gives "CADac
            // path".
            switch (exeName)
            {
                case MPQCONTROLLER_EXE:
                    registryKey = caMode ? "E-Qual Premium path" : "MPQController path";
                    break;
                case VIEWER_EXE:
                    registryKey = caMode ? "Qual-View path" : "Calrevel PQ Viewer path";
                    break;
                case METDACMONITOR_EXE:
                    registryKey = caMode ? "CADac Monitor path" : "MetDac Monitor path";
                    break;
                case METDAC_EXE:
                    registryKey = caMode ? "CADac path" : "MetDac path";
                    break;
                case HF_CONTROLLER_EXE:
                    registryKey = caMode ? "E-Qual PLC path" : "HF Controller path";
                    break;
                case DB_VIEWER_EXE:
                    registryKey = caMode ? "QualDbView path" : "DbViewer path";
                    break;
                case SC_CONTROLLER_EXE:
                    registryKey = caMode ? "Qual-SRTc path" : "SC Controller path";
                    break;
                case METADMIN_EXE:
                    registryKey = caMode ? "CA Admin path" : "MetAdmin path";
                    break;
            }
            // An executable not listed above leaves registryKey empty and throws here, before any
            // registry access.
            if (string.IsNullOrEmpty(registryKey))
                throw new Exception("No implementation for exe :" + exeName);

            if (!string.IsNullOrEmpty(registryKey))
            {
                try
                {
                    string subSectionRegistryKey = caMode ? "CA Ixralin" : "Calrevel";
                    // Reads HKLM\SOFTWARE\Calrevel, or HKLM\SOFTWARE\CA Ixralin in CA mode.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE");
                    // A missing subkey makes OpenSubKey return null, and a value that is not a
                    // string fails the cast. Either exception is swallowed and leaves path null.
                    try
                    { path = (string)key.OpenSubKey(subSectionRegistryKey).GetValue(registryKey, null); }
                    catch { }
                    // try in Wow6432Node incase of 64-bit os
                    if (path == null)
                    {
                        // Only reached when the first lookup found nothing. The same swallowing
                        // applies, so a missing entry in both places yields null.
                        try
                        { path = (string)key.OpenSubKey("Wow6432Node").OpenSubKey(subSectionRegistryKey).GetValue(registryKey, null); }
                        catch { }
                    }
                }

                catch
                {
                }
            }


            // Null means the value was not found or could not be read; registry errors inside the
            // outer try do not reach the caller.
            return path;
        }

    }
}
