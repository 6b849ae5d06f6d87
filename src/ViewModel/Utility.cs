using System;
using System.IO;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace QuickBooksToolsHub.ViewModel
{
    public class Utility
    {
        /// <summary>
        /// store Quickbooks data path present in registry
        /// </summary>
        private List<string> ListOfDataPath = new List<string>();

        /// <summary>
        /// Stores the installed product Path present in registry
        /// </summary>
        public class InstalledProduct
        {
            /// <summary>
            /// Name of the Product Installed
            /// </summary>
            public string Name;

            /// <summary>
            /// Installed Path
            /// </summary>
            public string Path;
        }

        /// <summary>
        /// Splunk logger
        /// </summary>
        public SplunkLogging logger = new SplunkLogging();

        /// <summary>
        /// Created instance of Logger class
        /// </summary>
        private Logger qbToolsHubLogger = new Logger();

        /// <summary>
        /// Local application data folder path (QBLog folder lies under it: %appdata%\Local\Intuit\QuickBooks\Log)
        /// </summary>
        private string basePath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// QuickBooks file stored at default path
        /// </summary>
        private string intuitOffset = "\\Intuit";

        /// <summary>
        /// Subkey till kind of windows is read
        /// </summary>
        private const string Subkey = "Software\\";

        /// <summary>
        /// Here we are getting subkey of msi windows
        /// </summary>
        private const string SubKey64 = @"SOFTWARE\WOW6432Node\";

        /// <summary>
        /// Intuit key
        /// </summary>
        private const string IntuitKey = "Intuit\\QuickBooks";

        /// <summary>
        /// Registry path to get external FD component installed path
        /// </summary>
        private const string regPathExternalFD = @"SOFTWARE\WOW6432Node\Intuit\QBFDT";

        /// <summary>
        /// Get QuickBooks log folder path
        /// </summary>
        /// <returns>Returns QuickBooks log folder path</returns>
        public string GetQBLogFolderPath()
        {
            // basePath is the local application data folder, so this is the per-user log folder.
            string qbLogsFolderPath = this.basePath + @"\Intuit\QuickBooks\Log";
            if (!Directory.Exists(qbLogsFolderPath))
            {
                // Fall back to the user's documents folder
                qbLogsFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            return qbLogsFolderPath;
        }

        /// <summary>
        /// Get QuickBooks installation folder path
        /// </summary>
        /// <returns>Returns QuickBooks installation folder path</returns>
        public string GetQBInstallFolderPath()
        {
            // ProgramFilesX86 is the 32-bit Program Files folder on 64-bit Windows and the
            // ordinary Program Files folder on 32-bit Windows.
            string qbFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + this.intuitOffset;

            return qbFolderPath;
        }

        /// <summary>
        /// GetQBInstallFolderPathX64
        /// </summary>
        /// <returns>Returns QuickBooks 64bit installation folder path</returns>
        public string GetQBInstallFolderPathX64()
        {
            // Get 64bit folder path ProgramW6432
            string qbFolderPath = string.Empty;
            // ProgramW6432 gives the 64-bit Program Files folder even to a 32-bit process, where
            // the ProgramFiles special folder would be redirected to the x86 folder.
            string winProgramFolder = Environment.GetEnvironmentVariable("ProgramW6432");
            if (!string.IsNullOrEmpty(winProgramFolder))
            {
                qbFolderPath = winProgramFolder + this.intuitOffset;
            }
            else
            {
                Logger.write(nameof(Utility), nameof(GetQBInstallFolderPathX64), "Windows program files directory not found");
            }

            // Empty when the variable is absent, which happens on 32-bit Windows; callers must
            // test for an empty string.
            return qbFolderPath;
        }

        /// <summary>
        /// GetQBCommonProgramFilesFolderPath
        /// </summary>
        /// <returns>Returns QuickBooks 64bit common program files folder path</returns>
        public string GetQBCommonProgramFilesFolderPath()
        {
            // Get 64bit folder path CommonProgramW6432
            string qbFolderPath = string.Empty;
            // CommonProgramW6432 is the 64-bit Common Files folder and is unaffected by WOW64
            // redirection.
            string winProgramFolder = Environment.GetEnvironmentVariable("CommonProgramW6432");
            if (!string.IsNullOrEmpty(winProgramFolder))
            {
                qbFolderPath = winProgramFolder + this.intuitOffset;
            }
            else
            {
                Logger.write(nameof(Utility), nameof(GetQBCommonProgramFilesFolderPath), "Windows common program files directory not found");
            }

            return qbFolderPath;
        }

        /// <summary>
        /// Get QuickBooks Program data installation folder path
        /// </summary>
        /// <returns>Returns QuickBooks Program data installation folder path</returns>
        public string GetQBProgramDataFolderPath()
        {
            string qbFolderPath = string.Empty;
            string winProgramFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (!string.IsNullOrEmpty(winProgramFolder))
            {
                // Example: "C:\ProgramData" gives "C:\ProgramData\Intuit".
                qbFolderPath = winProgramFolder + this.intuitOffset;
            }
            else
            {
                Logger.write(nameof(Utility), nameof(GetQBProgramDataFolderPath), "Windows program data directory not found");
            }

            return qbFolderPath;
        }

        /// <summary>
        /// Get QuickBooksDataPath
        /// </summary>
        /// <param name="bitVersion">bitVersion</param>
        /// <param name="IntuitKey">IntuitKey</param>
        /// <returns>Return the List of fd path installed</returns>
        private List<string> GetQuickBooksDataPath(int bitVersion, string IntuitKey = @"Intuit\QuickBooks")
        {
            // This methods will give all the installed Quickbooks data path
            Logger.writeEntry(nameof(Utility), nameof(GetQuickBooksDataPath));

            InstalledProduct qbInstalled = new InstalledProduct();

            // OpenRemoteBaseKey with an empty machine name opens the local machine's hive; the
            // view follows the process bitness, so a 64-bit process sees the native hive and uses
            // the WOW6432Node prefix for 32-bit entries.
            RegistryKey localMachineKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "");

            // Example: bitVersion 32 with the default key gives "Software\Intuit\QuickBooks"; any
            // other value gives "SOFTWARE\WOW6432Node\Intuit\QuickBooks".
            string subKeyPath = (bitVersion == 32 ? Subkey : SubKey64) + IntuitKey;

            RegistryKey subKey = localMachineKey.OpenSubKey(subKeyPath);

            if (subKey != null)
            {
                if (subKey.SubKeyCount > 0)
                {
                    // Only leaf keys (no subkeys) are read for values; a key that has subkeys is
                    // treated purely as a container, so values stored on it are ignored.
                    foreach (string subkeyname in subKey.GetSubKeyNames())
                    {
                        string nextpath = IntuitKey + "\\" + subkeyname;
                        // The recursive result is discarded because every level appends to the
                        // same ListOfDataPath field, which is returned at the end.
                        GetQuickBooksDataPath(bitVersion, nextpath);
                    }
                }
                else
                {
                    try
                    {
                        // A missing Product, Path or DataPath value makes ToString throw a
                        // NullReferenceException, which the catch below turns into a log entry and
                        // skips that key.
                        qbInstalled.Name = subKey.GetValue("Product").ToString();
                        qbInstalled.Path = subKey.GetValue("Path").ToString();
                        if (File.Exists(qbInstalled.Path))
                        {
                            string dataPath = subKey.GetValue("DataPath").ToString();
                            if (!string.IsNullOrEmpty(dataPath))
                            {
                                // ListOfDataPath is never cleared, so repeated calls on the same
                                // instance accumulate duplicates from earlier scans.
                                ListOfDataPath.Add(dataPath);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.write(nameof(Utility), nameof(GetQuickBooksDataPath), "Error occured:" + e.Message);
                    }
                }
            }

            subKey?.Close();
            localMachineKey.Close();
            Logger.writeExit(nameof(Utility), nameof(GetQuickBooksDataPath));
            return ListOfDataPath;
        }

        /// <summary>
        /// Fetch Quickbook path and exe path
        /// </summary>
        /// <param name="bitVersion">32 or 64</param>
        /// <param name="datapath">Data path list</param>
        /// <param name="exePath">Executable path</param>
        /// <param name="IntuitKey">IntuitKey</param>
        public void GetQuickBooksPathAndExe(int bitVersion, ref List<string> datapath, ref List<string> exePath, string IntuitKey = @"Intuit\QuickBooks")
        {
            // This methods will give all the installed Quickbooks Path along with executable path
            Logger.writeEntry(nameof(Utility), nameof(GetQuickBooksPathAndExe));

            // Always opens the 64-bit view and the plain Software prefix whatever bitVersion says;
            // bitVersion is only passed down the recursion.
            RegistryKey localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            string subKeyPath = Subkey + IntuitKey;

            RegistryKey subKey = localMachineKey.OpenSubKey(subKeyPath);

            if (subKey != null)
            {
                if (subKey.SubKeyCount > 0)
                {
                    foreach (string subkeyname in subKey.GetSubKeyNames())
                    {
                        string nextpath = IntuitKey + "\\" + subkeyname;
                        // datapath and exePath are shared across the recursion, so every leaf key
                        // found adds to the caller's lists.
                        GetQuickBooksPathAndExe(bitVersion, ref datapath, ref exePath, nextpath);
                    }
                }
                else
                {
                    try
                    {
                        // The executable is checked before DataPath is read, so entries whose Path
                        // file no longer exists contribute nothing to either list.
                        string qbExePath = subKey.GetValue("Path").ToString();

                        // Check whether exe file exists
                        if (File.Exists(qbExePath))
                        {
                            string dataPath = subKey.GetValue("DataPath")?.ToString();
                            // An empty DataPath is logged but the executable folder is still
                            // added, so the two lists can differ in length and do not line up
                            // index by index.
                            if (string.IsNullOrEmpty(dataPath) == false)
                            {
                                datapath.Add(dataPath);
                            }
                            else
                            {
                                Logger.write(nameof(Utility), nameof(GetQuickBooksPathAndExe), "DataPath not present");
                            }

                            // Get executable file path
                            string exeFilePath = subKey.GetValue("Path").ToString();
                            if (string.IsNullOrEmpty(exeFilePath) == false)
                            {
                                // Get the directory path where executable file is present
                                string exeFileDirectory = Path.GetDirectoryName(exeFilePath);
                                // Only the directory is kept, e.g. "C:\Program
                                // Files\Intuit\QuickBooks\QBW.exe" gives "C:\Program
                                // Files\Intuit\QuickBooks".
                                exePath.Add(exeFileDirectory);
                            }
                            else
                            {
                                Logger.write(nameof(Utility), nameof(GetQuickBooksPathAndExe), "Path not present");
                            }
                        }
                        else
                        {
                            Logger.write(nameof(Utility), nameof(GetQuickBooksPathAndExe), "QBDT executable file not exists. Path = " + qbExePath);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.write(nameof(Utility), nameof(GetQuickBooksPathAndExe), "Error occurred:" + e.Message);
                    }
                }
            }

            subKey?.Close();
            localMachineKey.Close();
            Logger.writeExit(nameof(Utility), nameof(GetQuickBooksPathAndExe));
        }

        /// <summary>
        /// GetFDExePath
        /// </summary>
        /// <returns>Returns the File Doctor Exe path</returns>
        public string GetFDExePath()
        {
            Logger.writeEntry(nameof(Utility), nameof(GetFDExePath));
            string fileDoctorPath = string.Empty;
            List<string> dataPath;
            // IntPtr.Size is 8 only in a 64-bit process, which then needs the WOW6432Node prefix
            // to reach 32-bit registry entries.
            if (IntPtr.Size == 8)
            {
                dataPath = this.GetQuickBooksDataPath(64, IntuitKey);
            }
            else
            {
                dataPath = this.GetQuickBooksDataPath(32, IntuitKey);
            }

            if (dataPath.Count() != 0)
            {
                foreach (string path in dataPath)
                {
                    // Example: data path "C:\ProgramData\Intuit\QuickBooks" gives
                    // "C:\ProgramData\Intuit\QuickBooks\Components\QBFDT\QBFDT.exe".
                    fileDoctorPath = path + @"\Components\QBFDT\QBFDT.exe";
                    if (File.Exists(fileDoctorPath))
                    {
                        // The first data path holding the executable wins; order follows registry
                        // enumeration.
                        break;
                    }

                    // Reset so that an empty string is returned when no data path contains the
                    // executable.
                    fileDoctorPath = string.Empty;
                }
            }

            Logger.writeExit(nameof(Utility), nameof(GetFDExePath));
            return fileDoctorPath;
        }

        /// <summary>
        /// Gets external FD Installed path
        /// </summary>
        /// <returns>Returns external FD Installed Path </returns>
        public string GetExternalFDInstalledPath()
        {
            Logger.writeEntry(nameof(Utility), nameof(GetExternalFDInstalledPath));
            string fileDoctorPath = string.Empty;

            // Get the 32bit path
            using (RegistryKey externalRegKey = Registry.LocalMachine.OpenSubKey(regPathExternalFD))
            {
                if (externalRegKey != null)
                {
                    try
                    {
                        // A non-string Path value makes the cast throw; the catch leaves
                        // fileDoctorPath empty.
                        fileDoctorPath = (string)externalRegKey.GetValue("Path");
                    }
                    catch (Exception e)
                    {
                        Logger.write(nameof(Utility), nameof(GetExternalFDInstalledPath), "Error occured:" + e.Message);
                    }
                }
            }

            // A registered path whose file is gone is reported as empty, so callers only need to
            // test for an empty string.
            if (!string.IsNullOrEmpty(fileDoctorPath) && !File.Exists(fileDoctorPath))
            {
                fileDoctorPath = string.Empty;
            }

            Logger.writeExit(nameof(Utility), nameof(GetExternalFDInstalledPath));
            return fileDoctorPath;
        }

        /// <summary>
        /// Checks that no process with the given name is running
        /// </summary> 
        /// <param name="appName">appName</param>
        /// <returns>Returns true if process is not running </returns>
        public bool IsNotRunning(string appName)
        {
            Logger.writeEntry(nameof(Utility), nameof(IsNotRunning));

            // Get running processes with given name
            if (Process.GetProcessesByName(appName).Length == 0)
            {
                // appName must be given without the ".exe" extension for GetProcessesByName to
                // match.
                return true;
            }

            // The exit is logged only on the false path; the early return above skips it.
            Logger.writeExit(nameof(Utility), nameof(IsNotRunning));

            return false;
        }
    }
}
