using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using QuickBooksToolsHub.Command;
using System.Windows.Threading;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Net;
using Intuit.PTG.ScreenShare;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Principal;
using System.Text;

using System.Management.Automation;
using System.Management.Automation.Runspaces;

using System.Security.Permissions;

namespace QuickBooksToolsHub.ViewModel
{
    /// <summary>
    /// View model behind the Tool Hub window. Each command launches a local tool, a settings page
    /// or a web page. Long-running fixes run batch files or downloads on a background thread and
    /// close a shared progress dialog through the dispatcher.
    /// </summary>
    public class QBToolsHubViewModel : INotifyPropertyChanged
    {
        #region Constants
        private const string QBFDEXENAME = "qbfd.exe";
        private const string INSTALLDIAGNOSTICTOOLEXENAME = "QuickBooksDesktopInstallDiagnosticTool.exe";
        private const string QBFDURL = "https://dlm.vendor.example/akdlm/SBD/QuickBooks/QBPDF/qbfd.exe";
        /// <summary>
        /// This URL is also the probe used by IsInternetConnectionAvailable. The connectivity check
        /// therefore tests reachability of this exact download host.
        /// </summary>
        private const string InstallDiagnosticToolURL = "https://dlm.vendor.example/akdlm/SBD/QuickBooks/QBPDF/QuickBooksDesktopInstallDiagnosticTool.exe";
        private const string QUICKBOOKSTOOLHUB = "QuickBooks Tool Hub";
        private const string NOINTERNETMESSAGE = "Internet connection required - Please check your Internet connection, then try again !";
        private const string DBSERVERNOTINSTALLEDMESSAGE = "The QuickBooks Database Server Manager cannot run until it has been set up on this computer.\n \nIf QuickBooks is installed on this computer, set it up by turning on hosting. (Open QuickBooks and click File, Utilities, and then click Host Multi-User Access.)\n \nIf QuickBooks is not installed on this computer, please install it now. Choose the Multi-User Host Installation if someone will be using QuickBooks on this computer, ot the server Installation if this computer is being used only as a server.";
        private const string QBTHSURVEYMESSAGE = "Thank you for using the QuickBooks Tool Hub!  A short survey will launch so you can let us know if it worked or not.";
        private const string QBTHANKSMESSAGE = "Thank you for using the QuickBooks Tool Hub!";
        private const string QBFDMESSAGE = "It will take a minute or two to open File Dr once you press OK, please wait until File Dr opens automatically.";
        private const string MESSAGEFOR3371 = "This 3371 fix will attempt to fix your 3371 error.  Do not press OK if you are not getting a 3371 error.\n \nWhen you press OK, this will fix the 3371 error, but it will reset the registration status of all installed versions of QuickBooks Desktop.  You will need to re-register all installed versions of QuickBooks Desktop after using the 3371 fix.  Make sure you are aware of this, before you press OK.\n \nIf you want to cancel this, press Cancel.";
        private const string STARTTLSTOOLMESSAGE = "We will now open the TLS Tool";
        private const string SFCSCANNOWMESSAGE = "Windows will now perform an SFC Scannow to help repair any corrupted Windows files.";
        private const string QBADDEXCLUSIONMESSAGE = "We've added exclusions to your Windows Defender. For a seamless update process, restart your computer and then begin the update.";
        private const string qbComponentOffset = @"Components";
        private const string qbQuickBooksOffset = @"\QuickBooks";
        private const string qbInstallDir = "QuickBooks*";
        private const string qbPatchDir = "DownloadQB*";
        #endregion

        #region Fields
        Utility qbToolsHubUtility = new Utility();
        private QBTHProgressBar progressBar;
        private CustomMessageBox customMessageBox;
        private string fileName = string.Empty;
        /// <summary>
        /// GetTempPath always ends with a directory separator. Paths built from it by adding "\\"
        /// therefore carry a doubled separator, and every builder of the same path must do the same
        /// so string comparisons still match.
        /// </summary>
        private string tempFolderPath = Path.GetTempPath();
        /// <summary>
        /// Captured on the thread that builds the view model. Background tasks marshal their
        /// progressBar.Close calls onto this dispatcher, so the view model must be created on the
        /// UI thread.
        /// </summary>
        private Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        #endregion

        #region Events
        /// <summary>
        /// This event is the standard event which occurs when any property value of the model has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method handles the event that is raised when any property value of the model has changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, PropertyChanged is null, and raising it would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ShowMessageBox(string msg)
        {
            // A new box is created for every message. The field only ever holds the most recent
            // one, and ShowDialog blocks the caller until it is closed.
            customMessageBox = new CustomMessageBox();
            customMessageBox.CustomTextBoxMessage.Text = msg;
            customMessageBox.ShowDialog();
        }
        #endregion

        #region New Launch Commands
        /// <summary>
        /// Gets the command sent when user clicks on File Dr button of the view.
        /// </summary>
        public ICommand LaunchFileDoctor
        {
            get
            {
                // Each read returns a new command instance. Bindings that read the property again
                // get a different object.
                return new DelegatedCommand(LaunchCommandFileDoctor);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on File Dr KB button of the view.
        /// </summary>
        public ICommand LaunchFileDoctorArticle
        {
            get
            {
                return new DelegatedCommand(LaunchCommandFileDoctorArticle);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Winlog Folder button of the view.
        /// </summary>
        public ICommand LaunchQBWinlogFolder
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBWinlogFolder);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Install Folder button of the view.
        /// </summary>
        public ICommand LaunchQBInstallFolder
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBInstallFolder);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Internet Properties button of the view.
        /// </summary>
        public ICommand LaunchInternetProperties
        {
            get
            {
                return new DelegatedCommand(LaunchCommandInternetProperties);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Firewall Properties button of the view.
        /// </summary>
        public ICommand LaunchFirewallProperties
        {
            get
            {
                return new DelegatedCommand(LaunchCommandFirewallProperties);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Display Settings button of the view.
        /// </summary>
        public ICommand LaunchDisplaySettings
        {
            get
            {
                return new DelegatedCommand(LaunchCommandDisplaySettings);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Run sfcscannow button of the view.
        /// </summary>
        public ICommand LaunchSFC
        {
            get
            {
                return new DelegatedCommand(LaunchCommandSFCSCANNOW);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on QB DB Mgr button of the view.
        /// </summary>
        public ICommand LaunchQBDBMgr
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBDBMgr);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Programs and Features button of the view.
        /// </summary>
        public ICommand LaunchProgramsFeatures
        {
            get
            {
                return new DelegatedCommand(LaunchCommandProgramsFeatures);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Resolve Performance Issues button of the view.
        /// </summary>
        public ICommand LaunchPerformanceIssues
        {
            get
            {
                return new DelegatedCommand(LaunchCommandResolvePerformanceIssues);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on About button of the view.
        /// </summary>
        public ICommand LaunchAboutPC
        {
            get
            {
                return new DelegatedCommand(LaunchCommandAboutPC);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Microsoft Troubleshooter button of the view.
        /// </summary>
        public ICommand LaunchMicrosoftTroubleshooter
        {
            get
            {
                return new DelegatedCommand(LaunchCommandMicrosoftTroubleshooter);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Task Manager button of the view.
        /// </summary>
        public ICommand LaunchTaskManager
        {
            get
            {
                return new DelegatedCommand(LaunchCommandTaskManager);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on QBRefresher button of the view.
        /// </summary>
        public ICommand LaunchQBRefresher
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBRefresher);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks to launch installDiagnosticTool of the view.
        /// </summary>
        public ICommand LaunchInstallDiagnosticTool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandInstallDiagnosticTool);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on PDFFix Tool button of the view.
        /// </summary>
        public ICommand LaunchQBPDFRepairTool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBPDFRepairTool);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Clean Install Tool button of the view.
        /// </summary>
        public ICommand LaunchCleanInstallTool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandCleanInstallTool);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Add Defender Exclusion button of the view.
        /// </summary>
        public ICommand LaunchAddDefenderExclusion
        {
            get
            {
                return new DelegatedCommand(LaunchCommandAddDefenderExclusion);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Quick Fix my Office button of the view.
        /// </summary>
        public ICommand LaunchOfficeRepair
        {
            get
            {
                return new DelegatedCommand(LaunchCommandOfficeRepair);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Reset Password Service Canada button of the view.
        /// </summary>
        public ICommand LaunchPasswordResetCanada
        {
            get
            {
                return new DelegatedCommand(LaunchCommandPasswordResetCanada);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Reset Password Service UK button of the view.
        /// </summary>
        public ICommand LaunchPasswordResetUK
        {
            get
            {
                return new DelegatedCommand(LaunchCommandPasswordResetUK);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Launch LogMeIn for SmartLook button of the view.
        /// </summary>
        public ICommand LaunchSmartLook
        {
            get
            {
                return new DelegatedCommand(LaunchCommandSmartLook);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on About button of the view.
        /// </summary>
        public ICommand LaunchAboutBox
        {
            get
            {
                return new DelegatedCommand(LaunchCommandAboutBox);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Fix My Company Survey button of the view.
        /// </summary>
        public ICommand LaunchFixMyCompanySurvey
        {
            get
            {
                return new DelegatedCommand(LaunchCommandFixMyCompanySurvey);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Quicken Conversion Tool button of the view.
        /// </summary>
        public ICommand LaunchQuickenConversionTool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQuickenConversionTool);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on QuickBooks Conversion Tool button of the view.
        /// </summary>
        public ICommand LaunchQBConversionTool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBConversionTool);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Windows update download button of the view.
        /// </summary>
        public ICommand LaunchWinUpdates
        {
            get
            {
                return new DelegatedCommand(LaunchCommandWinUpdates);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Fix My TLS button of the view.
        /// </summary>
        public ICommand LaunchQBTLS12Tool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandQBTLS12Tool);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Download QB button of the view.
        /// </summary>
        public ICommand LaunchDownloadQB
        {
            get
            {
                return new DelegatedCommand(LaunchCommandDownloadQB);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on StartupApps button of the view.
        /// </summary>
        public ICommand LaunchStartupApps
        {
            get
            {
                return new DelegatedCommand(LaunchCommandStartupApps);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on UpdateToolHub button of the view.
        /// </summary>
        public ICommand LaunchUpdateToolHub
        {
            get
            {
                return new DelegatedCommand(LaunchCommandUpdateToolHub);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Network issue help button of the view.
        /// </summary>
        public ICommand LaunchNetworkIssueSurvey
        {
            get
            {
                return new DelegatedCommand(LaunchCommandNetworkIssueSurvey);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Fix My Program help button of the view.
        /// </summary>
        public ICommand LaunchFixMyProgramHelp
        {
            get
            {
                return new DelegatedCommand(LaunchCommandFixMyProgramHelp);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Installation help button of the view.
        /// </summary>
        public ICommand LaunchFixMyInstallationSurvey
        {
            get
            {
                return new DelegatedCommand(LaunchCommandFixMyInstallationSurvey);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Password reset help button of the view.
        /// </summary>
        public ICommand LaunchPasswordResetSurvey
        {
            get
            {
                return new DelegatedCommand(LaunchCommandPasswordResetSurvey);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_QBES button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_QBES
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_QBES);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_PROPRESUPPORT button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_PROPRESUPPORT
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_PROPRESUPPORT);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Launch Explorer button of the view.
        /// </summary>
        public ICommand LaunchExplorer
        {
            get
            {
                return new DelegatedCommand(LaunchCommandExplorer);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_QBSUPPORT button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_QBSUPPORT
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_QBSUPPORT);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_QBCommunity button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_QBCommunity
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_QBCommunity);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_CAMPs button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_CAMPs
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_CAMPs);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_QBDesktopOffers button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_QBDesktopOffers
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_QBDesktopOffers);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_QBProvideFeedback button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_QBProvideFeedback
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_QBProvideFeedback);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Hyperlink_PasswordResetArticle button of the view.
        /// </summary>
        public ICommand LaunchHyperlink_PasswordResetArticle
        {
            get
            {
                return new DelegatedCommand(LaunchCommandHyperlink_PasswordResetArticle);
            }
        }

        /// <summary>
        /// Gets the command sent when user clicks on Memory Diagnostic Tool button of the view.
        /// </summary>
        public ICommand LaunchMemoryDiagnosticTool
        {
            get
            {
                return new DelegatedCommand(LaunchCommandMemoryDiagnosticTool);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// To launch File Doctor
        /// </summary>
        private void LaunchCommandFileDoctor()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandFileDoctor");
            // The notice is modal. Nothing below, including the download, starts until the user
            // closes it.
            ShowMessageBox(QBFDMESSAGE);
            qbToolsHubUtility.logger.sendDataToSplunk();
            // This must be built exactly like temporaryQBFDPath in InstallAndLaunchApp, because
            // that method compares the two strings to decide whether to install. GetTempPath
            // already ends in a separator, so a temp path of "C:\Temp\" gives "C:\Temp\\qbfd.exe"
            // in both places. Windows accepts the doubled separator.
            fileName = tempFolderPath + "\\" + QBFDEXENAME;
            string internalFDInstallPath = qbToolsHubUtility.GetFDExePath();
            // Lookup order is a local internal File Doctor first, then an installed external copy,
            // then a fresh download. The download is attempted only when both lookups return
            // empty.
            if (!string.IsNullOrEmpty(internalFDInstallPath))
            {
                LaunchInternalFD(internalFDInstallPath);
            }
            else
            {
                string externalFDInstalledPath = qbToolsHubUtility.GetExternalFDInstalledPath();
                //Check if qbfd is installed already
                if (!(string.IsNullOrEmpty(externalFDInstalledPath)))
                {
                    //Launch the found instance of qbfd
                    LaunchExternalFD(externalFDInstalledPath);
                }
                else
                {
                    //2. check whether internet connection is available or not
                    if (IsInternetConnectionAvailable())
                    {
                        //3. Download the tool
                        DownloadTool(QBFDURL, fileName);
                        // The field is assigned after the download task has started, but the
                        // task's Close is queued to the UI thread. That thread is busy right here,
                        // so the queued Close can only run once ShowDialog starts pumping
                        // messages. By then progressBar already points at this dialog.
                        progressBar = new QBTHProgressBar();
                        progressBar.ShowDialog();
                    }
                    else
                    {
                        // Nothing is downloaded or launched without a connection.
                        ShowMessageBox(NOINTERNETMESSAGE);
                    }
                }
            }
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandFileDoctor");
        }

        /// <summary>
        /// To launch Qb Winlogs folder
        /// </summary>
        private void LaunchCommandQBWinlogFolder()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBWinlogFolder");
            System.Diagnostics.Process.Start(qbToolsHubUtility.GetQBLogFolderPath());
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBWinlogFolder");
        }

        /// <summary>
        /// To launch Qb Installed folder
        /// </summary>
        private void LaunchCommandQBInstallFolder()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBInstallFolder");
            System.Diagnostics.Process.Start(qbToolsHubUtility.GetQBInstallFolderPath());
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBInstallFolder");
        }

        /// <summary>
        /// An empty path does nothing. Callers pass paths straight from the utility lookups.
        /// </summary>
        private void LaunchInternalFD(string internalFDInstallPath)
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchInternalFD");

                if (!string.IsNullOrEmpty(internalFDInstallPath))
                {
                    Process.Start(internalFDInstallPath);
                }

            Logger.writeExit("QBToolsHubViewModel", "LaunchInternalFD");
        }

        private void LaunchExternalFD(string externalFDInstallPath)
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchExternalFD");

                if (!string.IsNullOrEmpty(externalFDInstallPath))
                {
                    Process.Start(externalFDInstallPath);
                }

            Logger.writeExit("QBToolsHubViewModel", "LaunchExternalFD");
        }

        /// <summary>
        ///  Method to download the tool from the URL
        /// </summary>
        /// <param name="url"></param>
        private void DownloadTool(string url, string exefileName)
        {
            Logger.writeEntry("QBToolsHubViewModel", "DownloadTool");
            Uri uri = new Uri(url);
            System.Net.ServicePointManager.Expect100Continue = true;
            // Both settings are process-wide. They apply to every later ServicePointManager-based
            // request in the hub, not just this download.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            try
            {
                // Any earlier copy at this path is removed before the download starts. A delete
                // that fails, for example because the file is in use, is reported by the outer
                // handler, and nothing is downloaded.
                if(File.Exists(exefileName))
                {
                    File.Delete(exefileName);
                }
                // The download runs on a pool thread, so this method returns as soon as the task
                // is queued. Callers then open the progress dialog, and the task must close it on
                // every path, success or failure.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        using (WebClient webClient = new WebClient())
                        {
                            webClient.DownloadFile(uri, exefileName);
                            InstallAndLaunchApp(exefileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.write("QBToolsHubViewModel", "DownloadTool", "Download failed. Message = " + ex.Message);
                        // Closing the dialog on failure is what lets the caller's blocked
                        // ShowDialog return. Without this, the hub would hang on a dialog nobody
                        // closes. No message is shown to the user; the failure is only logged.
                        dispatcher.Invoke(() =>
                        {
                            progressBar.Close();
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Only synchronous failures before the task starts land here. Download failures
                // are handled inside the task.
                ShowMessageBox(ex.Message);
            }
            Logger.writeExit("QBToolsHubViewModel", "DownloadTool");
        }

        /// <summary>
        /// Method to check whether internet connection is available
        /// </summary>
        /// <returns></returns>
        public static bool IsInternetConnectionAvailable()
        {
            try
            {
                // The probe opens the stream and disposes it without reading. Success means the
                // request got a response, not that a full download would complete.
                using (WebClient webClient = new WebClient())
                using (webClient.OpenRead(InstallDiagnosticToolURL))
                    return true;
            }
            catch
            {
                // Any failure, whether DNS, proxy, TLS or an HTTP error, counts as no connection.
                return false;
            }
        }

        /// <summary>
        ///  To install the downloaded exe file and to launch the FD 
        /// </summary>
        /// <param name="fileName"></param>
        private void InstallAndLaunchApp(string fileName)
        {
            Logger.writeEntry("QBToolsHubViewModel", "InstallAndLaunchApp");
            string temporaryQBFDPath = tempFolderPath + "\\" + QBFDEXENAME;
            // This is a plain string comparison. Only a download made to the exact File Doctor
            // temp path is installed and launched. Any other download, such as the Install
            // Diagnostic Tool, is left on disk for the caller to find.
            if (fileName == temporaryQBFDPath)
            {
                //1.Install the tool
                InstallQBFD(fileName);
                //2.Get the installed path of QBFD
                string outputPath = qbToolsHubUtility.GetExternalFDInstalledPath();
                if (!string.IsNullOrEmpty(outputPath))
                {
                    //3.Launch the app
                    LaunchExternalFD(outputPath);
                }
            }
            // Runs on the download thread whether or not the install happened. This is what ends
            // the modal dialog the caller opened.
            dispatcher.Invoke(() =>
            {
              progressBar.Close();
            });
            Logger.writeExit("QBToolsHubViewModel", "InstallAndLaunchApp");
        }

        /// <summary>
        /// To Install the QBFD downloaded file
        /// </summary>
        /// <param name="executableFilePath"></param>
        private void InstallQBFD(string executableFilePath)
        {
            Logger.writeEntry("QBToolsHubViewModel", "InstallQBFD");
            try
            {
                ProcessStartInfo process = new ProcessStartInfo("cmd");
                process.RedirectStandardOutput = true;
                process.UseShellExecute = false;
                process.CreateNoWindow = true;
                process.RedirectStandardError = true;
                Process cmdProcess = new Process();
                // The path is quoted so a temp folder containing spaces survives cmd parsing. /S
                // asks the installer to run silently, and /v hands /qn on to the inner MSI so it
                // shows no UI.
                process.Arguments = string.Format("/c \"{0}\" /S /v/qn", executableFilePath);
                cmdProcess.StartInfo = process;
                cmdProcess.Start();
                // The install is waited for so that GetExternalFDInstalledPath, called next, can
                // find the newly installed copy.
                cmdProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                // This runs on the download thread when called from InstallAndLaunchApp. The
                // progress dialog is still closed afterwards by the caller.
                Logger.write("QBToolsHubViewModel", "InstallQBFD", "Error occured:" + ex.InnerException);
                ShowMessageBox("Error occured:" + ex.Message);
            }
            Logger.writeExit("QBToolsHubViewModel", "InstallQBFD");
        }

        /// <summary>
        /// To launch Fix My Company Survey Hyperlink.
        /// </summary>
        private void LaunchCommandFixMyCompanySurvey()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandFixMyCompanySurvey");
            Process.Start("https://support.vendor.example/learn-support/en-us/damaged-data/fix-data-damage-on-your-quickbooks-desktop-company-file/00/201602");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandFixMyCompanySurvey");
        }

        private void LaunchCommandQuickenConversionTool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQuickenConversionTool");
            Process.Start("https://support.vendor.example/learn-support/en-us/convert-data-files/convert-quicken-data-to-quickbooks-desktop/00/185867");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQuickenConversionTool");
        }

        private void LaunchCommandQBConversionTool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBConversionTool");
            Process.Start("https://support.vendor.example/learn-support/en-us/help-article/convert-files/convert-sage-50-quickbooks-desktop/L26eW2iV9_US_en_US");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBConversionTool");
        }

        private void LaunchCommandDownloadQB()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandDownloadQB");
            Process.Start("https://downloads.vendor.example/app/qbdt/products");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandDownloadQB");
        }

        private void LaunchCommandOfficeRepair()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandOfficeRepair");
            Process.Start("https://support.office.com/en-us/article/repair-an-office-application-7821d4b6-7c1d-4205-aa0e-a6b40c5bb88b");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandOfficeRepair");
        }


        /// <summary>
        ///  To launch Fix my TLS process.
        /// </summary>
        private void LaunchCommandQBTLS12Tool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBTLS12Tool");
            MessageBoxResult messageBoxResult = MessageBox.Show(STARTTLSTOOLMESSAGE, "TLS Tool", MessageBoxButton.OKCancel);
            switch (messageBoxResult)
            {
                case MessageBoxResult.OK:
                    progressBar = new QBTHProgressBar();
                    progressBar.lbl_ProgressBarStatus.Text = "Please wait while we fix the issue !!";
                    progressBar.lbl_ProgressBarStatus.Focusable = false;
                    // The dialog is shown modeless here. The method returns while the batch file
                    // runs, and the background task closes the dialog when the batch ends.
                    progressBar.Show();
                    string appName = "TLSTOOL.exe";
                    RunUtility(appName);
                    break;
                case MessageBoxResult.Cancel:
                    break;
            }
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBTLS12Tool");
        }

        /// <summary>
        ///  To launch Windows update download process.
        /// </summary>
        private void LaunchCommandWinUpdates()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandWinUpdates");
            System.Diagnostics.Process.Start("ms-settings:windowsupdate");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandWinUpdates");
        }

        /// <summary>
        ///  To launch Task Manager process.
        /// </summary>
        private void LaunchCommandTaskManager()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandTaskManager");
            System.Diagnostics.Process.Start("taskmgr");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandTaskManager");
        }

        /// <summary>
        ///  To launch system startup apps process.
        /// </summary>
        private void LaunchCommandStartupApps()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandStartupApps");
            System.Diagnostics.Process.Start("ms-settings:startupapps");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandStartupApps");
        }

        /// <summary>
        ///  To launch Microsoft Troubleshooter process.
        /// </summary>
        private void LaunchCommandMicrosoftTroubleshooter()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandMicrosoftTroubleshooter");
            System.Diagnostics.Process.Start("ms-settings:troubleshoot");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandMicrosoftTroubleshooter");
        }

        /// <summary>
        ///  To launch About PC process.
        /// </summary>
        private void LaunchCommandAboutPC()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandAboutPC");
            System.Diagnostics.Process.Start("ms-settings:about");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandAboutPC");
        }

        /// <summary>
        ///  To launch Explorer process.
        /// </summary>
        private void LaunchCommandExplorer()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandExplorer");
            System.Diagnostics.Process.Start("explorer");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandExplorer");
        }

        /// <summary>
        /// To launch Internet Properties.
        /// </summary>
        private void LaunchCommandInternetProperties()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandInternetProperties");
            System.Diagnostics.Process.Start("inetcpl.cpl");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandInternetProperties");
        }

        /// <summary>
        /// To Launch Firewall Properties.
        /// </summary>
        private void LaunchCommandFirewallProperties()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandFirewallProperties");
            System.Diagnostics.Process.Start("wf.msc");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandFirewallProperties");
        }

        /// <summary>
        /// To launch Display Settings.
        /// </summary>
        private void LaunchCommandDisplaySettings()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandDisplaySettings");
            System.Diagnostics.Process.Start("desk.cpl");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandDisplaySettings");
        }

        /// <summary>
        /// To launch Programs Features.
        /// </summary>
        private void LaunchCommandProgramsFeatures()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandProgramsFeatures");
            System.Diagnostics.Process.Start("ms-settings:appsfeatures");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandProgramsFeatures");
        }

        /// <summary>
        /// To launch Update Tool Hub process.
        /// </summary>
        private void LaunchCommandUpdateToolHub()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandUpdateToolHub");
            System.Diagnostics.Process.Start("https://support.vendor.example/learn-support/en-us/login-issues/fix-common-problems-and-errors-with-the-quickbooks-desktop-tool/00/335347");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandUpdateToolHub");
        }

        /// <summary>
        /// To launch Resolve Performance Issues process.
        /// </summary>
        private void LaunchCommandResolvePerformanceIssues()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandResolvePerformanceIssues");
            System.Diagnostics.Process.Start("https://support.vendor.example/learn-support/en-us/product-system-requirements/resolve-quickbooks-desktop-performance-issues-manage-your/00/201331");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandResolvePerformanceIssues");
        }

        /// <summary>
        /// To launch SFC command.
        /// </summary>
        private void LaunchCommandSFC()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandSFC");
            Process procExSFC = new Process();
            ProcessStartInfo startInfoExSFC = new ProcessStartInfo
            {
                Verb = "runas",
                FileName = "cmd.exe",
                UseShellExecute = true,
                Arguments = "/c" + LaunchSFC
            };
            procExSFC.StartInfo = startInfoExSFC;
            procExSFC.Start();
            procExSFC.WaitForExit();
            procExSFC.Close();
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandSFC");
        }

        /// <summary>
        /// To launch QB DB Mgr.
        /// </summary>
        private void LaunchCommandQBDBMgr()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBDBMgr");
            qbToolsHubUtility.logger.sendDataToSplunk();
            // The Database Server Manager is looked for only at this fixed path. When it is
            // absent, the user is told how to set up hosting instead.
            if (File.Exists("C:\\Program Files (x86)\\Common Files\\Intuit\\QuickBooks\\QBServerUtilityMgr.exe"))
            {
                System.Diagnostics.Process.Start("C:\\Program Files (x86)\\Common Files\\Intuit\\QuickBooks\\QBServerUtilityMgr.exe");
            }
            else
            {
                // Informational only. Nothing is started when the manager is missing.
                MessageBox.Show(DBSERVERNOTINSTALLEDMESSAGE, "QuickBooks Database Server Manager Is Not Available", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBDBMgr");
        }

        /// <summary>
        /// To launch QBRefresher.
        /// </summary>
        private void LaunchCommandQBRefresher()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBRefresher");
            string appName = "qbrefresher.bat";
            RunUtility(appName);
          
            // Same ordering as the download path. RunUtility's Close is dispatched to this thread,
            // so it runs after this assignment, once ShowDialog pumps. ShowDialog then blocks
            // until the batch file exits, and only then is the thanks message shown.
            progressBar = new QBTHProgressBar();
            progressBar.lbl_ProgressBarStatus.Text = "Please wait while we fix the issue !!";
            
            progressBar.ShowDialog();
            ShowMessageBox(QBTHANKSMESSAGE);
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBRefresher");
        }

        /// <summary>
        /// to Run bat files(utility) located locally
        /// </summary>
        /// <param name="appName"></param>
        private void RunUtility(string appName)
        {
            Logger.writeEntry("QBToolsHubViewModel", "RunUtility");
            try
            {
                // The batch file runs off the UI thread so the progress dialog stays responsive.
                // RunUtility itself returns right away.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        using (Process batProcess = new Process())
                        {
                           // Batch files are looked up in the "Resource" folder beside the entry
                           // assembly, not in the current directory.
                           string batPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Resource";
                            batProcess.StartInfo.WorkingDirectory = batPath;
                            // Only the bare file name is given. When the process starts through
                            // the shell, the working directory set above is where the file is
                            // found.
                            batProcess.StartInfo.FileName = appName;
                            batProcess.StartInfo.CreateNoWindow = false;
                            batProcess.Start();
                            // The close is dispatched only after the batch process has exited, so
                            // the dialog's lifetime matches the batch run.
                            batProcess.WaitForExit();
                            dispatcher.Invoke(() =>
                            {
                                progressBar.Close();
                            });
                        }
                    }
                    catch(Exception e)
                    {
                        // Failures inside the task are only logged, and the progress dialog is not
                        // closed on this path.
                        Logger.write("QBToolsHubViewModel", "RunUtility", "Error occured:" + e.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                // This handler only sees errors raised while queuing the task, not errors from the
                // batch run itself.
                Logger.write("QBToolsHubViewModel", "RunUtility", "Error occured:" + ex.Message);
                ShowMessageBox("An Error occurred while running {0} utiltiy");
            }
            Logger.writeExit("QBToolsHubViewModel", "RunUtility");
        }

        /// <summary>
        /// To launch Install Diagnostic Tool.
        /// </summary>
        private void LaunchCommandInstallDiagnosticTool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandInstallDiagnosticTool");
            string processName = "QuickBooksInstallDiagnosticToolApp";
            RunInstallDiagnosticTool(processName);       
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandInstallDiagnosticTool");
        }

        private void LaunchCommandMemoryDiagnosticTool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandMemoryDiagnosticTool");
            // The text tells the user to verify the cache settings on the F2 screen after the
            // batch runs. The batch itself is not checked here.
            string message = "You may have to toggle Hosting Mode on/off or switch to Single User mode after applying this change in order to get it to stick. Both options are under File->Utilities. Always check your F2 screen before rebuilding to ensure the RAM Allocation is active (Under Local Server Information, Initial Cache set to 4096 and Cache set to Unlimited)";
            System.Windows.Forms.MessageBoxButtons button = System.Windows.Forms.MessageBoxButtons.OK;
            
            // This message box has only an OK button, and the batch file runs only when it returns
            // OK.
            if (System.Windows.Forms.MessageBox.Show(message, "Note", button) == System.Windows.Forms.DialogResult.OK)
            {
                string appName = "QBooksMaxMem.bat";
                RunUtility(appName);

                progressBar = new QBTHProgressBar();
                progressBar.lbl_ProgressBarStatus.Text = "Please wait while we allocate more memory for QuickBooks!!";
                progressBar.ShowDialog();  
            }

            // The thanks message is shown whether or not the batch ran.
            ShowMessageBox(QBTHANKSMESSAGE);
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandMemoryDiagnosticTool");
        }

        /// <summary>
        /// To Run Install Diagnostic Tool.
        /// </summary>
        /// <param name="processName"></param>
        private void RunInstallDiagnosticTool(string processName)
        {
            Logger.writeEntry("QBToolsHubViewModel", "RunInstallDiagnosticTool");
                try
                {
                    //Checking whether the process is already running
                    if (qbToolsHubUtility.IsNotRunning(processName))
                    {
                        // GetInstallDiagnosticExePath may download and block on a progress dialog
                        // before returning.
                        string outputPath = GetInstallDiagnosticExePath();
                        if (!string.IsNullOrEmpty(outputPath))
                        {
                            Process.Start(outputPath);
                        }
                    }
                    else
                    {
                        // A false result from IsNotRunning is reported as the tool already
                        // running, and nothing is started.
                        ShowMessageBox("QuickBooks Install Diagnostic Tool is already running");
                    }
                }
                catch (Exception ex)
                {
                    Logger.write("QBToolsHubViewModel", "RunInstallDiagnosticTool", "Error occured:" + ex.Message);
                    ShowMessageBox("An Error occured while running Install Diagnostic Tool");
                }

            Logger.writeExit("QBToolsHubViewModel", "RunInstallDiagnosticTool");
        }

        /// <summary>
        /// Gets the installed path of Install Diagnostic Tool
        /// </summary>
        /// <returns>string</returns>
        private string GetInstallDiagnosticExePath()
        {
            Logger.writeEntry("QBToolsHubViewModel", "GetInstallDiagnosticExePath");
            string downloadedExePath = tempFolderPath + "\\" + INSTALLDIAGNOSTICTOOLEXENAME;
            // A copy already in the temp folder is reused without re-downloading or checking it.
            if (File.Exists(downloadedExePath))
            {
                return downloadedExePath;
            }
            else
            {
                if (IsInternetConnectionAvailable())
                {
                    DownloadTool(InstallDiagnosticToolURL,downloadedExePath);
                    progressBar = new QBTHProgressBar();
                    // ShowDialog blocks here until the download task closes the dialog, whether
                    // the download succeeded or failed. That is why the file check below can
                    // follow immediately.
                    progressBar.ShowDialog();
                    // The dialog also closes on failure, so the file's presence is the only sign
                    // the download worked.
                    if (File.Exists(downloadedExePath))
                    {
                        return downloadedExePath;
                    }
                }
                else
                {
                    ShowMessageBox(NOINTERNETMESSAGE);
                }
            }
            // An empty result means nothing should be started. This covers both no connection and
            // a failed download.
            downloadedExePath = string.Empty;
            Logger.writeExit("QBToolsHubViewModel", "GetInstallDiagnosticExePath");
            return downloadedExePath;
        }

        /// <summary>
        /// To fix pdf issues.
        /// </summary>
        private void LaunchCommandQBPDFRepairTool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandQBPDFRepairTool");
            string appName = "qbpdftool.bat";
            RunUtility(appName);
            
            progressBar = new QBTHProgressBar();
            progressBar.lbl_ProgressBarStatus.Text = "Please wait while we fix the issue !!";
            progressBar.ShowDialog();
            ShowMessageBox(QBTHANKSMESSAGE);
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandQBPDFRepairTool");

        }

        /// <summary>
        /// To launch sfcscannow.
        /// </summary>
        private void LaunchCommandSFCSCANNOW()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandSFCSCANNOW");
            MessageBoxResult messageBoxResult = MessageBox.Show(SFCSCANNOWMESSAGE, "SFC SCANNOW", MessageBoxButton.OKCancel);
            switch (messageBoxResult)
            {
                case MessageBoxResult.OK:
                    progressBar = new QBTHProgressBar();
                    progressBar.lbl_ProgressBarStatus.Text = "Please wait while we fix the issue !!";
                    progressBar.lbl_ProgressBarStatus.Focusable = false;
                    // Modeless, as in the TLS tool. The dialog must exist before RunUtility so the
                    // background Close has something to close.
                    progressBar.Show();                    
                    string appName = "sfcscannow.bat";
                    RunUtility(appName);
                    break;
                case MessageBoxResult.Cancel:
                    break;
            }
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandSFCSCANNOW");
        }

        /// <summary>
        /// Returns true when Defender accepted the exclusions. On failure it shows a message
        /// itself, so callers should not show another.
        /// </summary>
        private bool addDefenderExclusion(string folders)
        {
            Logger.writeEntry("QBToolsHubViewModel", "addDefenderExclusion");
            Logger.write("QBToolsHubViewModel", "addDefenderExclusion", "Adding exclusions for folders - " + folders);
            bool isAdded = false;
            try
            {
                StringBuilder sbPowerShellCmd = new StringBuilder();
                sbPowerShellCmd.Append("Add-MpPreference -ExclusionPath ");
                // The argument is pasted into the script verbatim. Callers must pass
                // already-quoted, comma-separated literals, as
                // AddDefenderExclusionPathFromRegistry builds them.
                sbPowerShellCmd.Append(folders);
                using (PowerShell ps = PowerShell.Create().AddScript(sbPowerShellCmd.ToString()))
                {
                    // The piped ConvertTo-Json output is discarded. Success is judged only by the
                    // error stream below.
                    ps.AddCommand("ConvertTo-Json");
                    ps.Invoke();
                    // Add-MpPreference reports a failure in the error stream, not as an exception
                    if (ps.HadErrors)
                    {
                        throw new InvalidOperationException(string.Join("; ", ps.Streams.Error));
                    }
                }
                // Reached only when the pipeline ran without errors.
                isAdded = true;
            }
            catch (Exception e)
            {
                isAdded = false;
                Logger.write("QBToolsHubViewModel", "addDefenderExclusion", "adding exclusion to windows security failed. Message = " + e.Message);
                ShowMessageBox("Your exclusions couldn't be added to Windows Defender. Try adding the exclusions again. If the issue persists, contact Support for assistance.");
            }
            Logger.writeExit("QBToolsHubViewModel", "addDefenderExclusion");
            return isAdded;
        }

        /// <summary>
        /// Adding Defender Exclusion
        /// </summary>
        /// <returns>bool</returns>
        private bool AddDefenderExclusionPathFromRegistry()
        {
            Logger.writeEntry("QBToolsHubViewModel", "AddDefenderExclusionPathFromRegistry");
            // False also covers the case where no QuickBooks paths were found. In that case
            // nothing is shown to the user, and the reason is only logged.
            bool isDefaultExclusionAdded = false;
            try
            {
                List<string> listOfInstallDir = new List<string>();
                List<string> listOfExes = new List<string>();

                qbToolsHubUtility.GetQuickBooksPathAndExe(64, ref listOfInstallDir, ref listOfExes, "Intuit\\QuickBooks");

                string csvQBInstallDirExclusionPath = string.Empty;
                string strComma = string.Empty;
                string qbInstallDirExclusionPathName = string.Empty;

                string csvQBDTProgDataDownloadDirExclusionPath = string.Empty;
                string csvComma = string.Empty;
                string qbProgDataDownloadDirExclusionPathName = string.Empty;

                string qbProgDataComponentsDownloadDirs;
                string[] availableQBProgDataComponentsDownloadDirs = null;

                // Despite the variable names, this first list is built from the executable paths
                // returned in listOfExes, not from the install folders.
                foreach (string output in listOfExes)
                {
                    // Each path becomes a single-quoted PowerShell string literal, with embedded
                    // single quotes doubled. For example, C:\QB's\a.exe becomes 'C:\QB''s\a.exe'.
                    qbProgDataDownloadDirExclusionPathName = "'" + output.Replace("'", "''") + "'";
                    // Entries are joined with commas, so two paths give 'A','B'. PowerShell reads
                    // that as an array for -ExclusionPath, which adds both in one call.
                    csvQBInstallDirExclusionPath = csvQBInstallDirExclusionPath + strComma + qbProgDataDownloadDirExclusionPathName;
                    strComma = ",";
                }

                if (!string.IsNullOrEmpty(csvQBInstallDirExclusionPath))
                {
                    isDefaultExclusionAdded = addDefenderExclusion(csvQBInstallDirExclusionPath);
                }
                else
                {
                    Logger.write("QBToolsHubViewModel", "AddDefenderExclusionPathFromRegistry", "qbdt installation directory not present");
                }

                // The Components offset is appended with no separator. Each entry in
                // listOfInstallDir must therefore end in a backslash: "D:\QB\" gives
                // "D:\QB\Components", while "D:\QB" would give "D:\QBComponents", which would be
                // skipped as missing.
                foreach (string qbSuiteRtsPath in listOfInstallDir)
                {
                    //Add Programdata patch download directory
                    qbProgDataComponentsDownloadDirs = qbSuiteRtsPath + qbComponentOffset;

                    if (!Directory.Exists(qbProgDataComponentsDownloadDirs))
                    {
                        Logger.write("QBToolsHubViewModel", "AddDefenderExclusionPathFromRegistry", "QuickBooks program data components path not present - " + qbProgDataComponentsDownloadDirs);
                        continue;
                    }

                    // Only first-level folders matching DownloadQB* are collected. Nested download
                    // folders are not excluded.
                    availableQBProgDataComponentsDownloadDirs = Directory.GetDirectories(qbProgDataComponentsDownloadDirs, qbPatchDir, SearchOption.TopDirectoryOnly);
                    if (availableQBProgDataComponentsDownloadDirs.Length > 0)
                    {
                        foreach (string output in availableQBProgDataComponentsDownloadDirs)
                        {
                            qbProgDataDownloadDirExclusionPathName = "'" + output.Replace("'", "''") + "'";
                            // The separator lives outside the loop over install folders. Matches
                            // from every install folder end up in one comma-separated list and one
                            // Add-MpPreference call.
                            csvQBDTProgDataDownloadDirExclusionPath = csvQBDTProgDataDownloadDirExclusionPath + csvComma + qbProgDataDownloadDirExclusionPathName;
                            csvComma = ",";
                        }
                    }
                }

                // The executables and the download folders go to Defender in two separate calls.
                // One can fail while the other succeeds, and each failure shows its own message
                // box.
                bool isQBDTProgDownloadPathAdded = false;
                if (!string.IsNullOrEmpty(csvQBDTProgDataDownloadDirExclusionPath))
                {
                    isQBDTProgDownloadPathAdded = addDefenderExclusion(csvQBDTProgDataDownloadDirExclusionPath);
                }
                else
                {
                    Logger.write("QBToolsHubViewModel", "AddDefenderExclusionPathFromRegistry", "qbdt program data components download folder path not present");
                }
                                
                //if udpate har not happened in any instance 'isDefaultAdded' will be false
                if (!isDefaultExclusionAdded)
                {
                    // The result is true when at least one of the two calls added exclusions. It
                    // is false only when both failed or had nothing to add.
                    isDefaultExclusionAdded = isQBDTProgDownloadPathAdded;
                }
            }
            catch (Exception e)
            {
                // An exception here means the directory scan failed. Any exclusions added by an
                // earlier call in this method stay in place even though false is returned.
                isDefaultExclusionAdded = false;
                Logger.write("QBToolsHubViewModel", "AddDefenderExclusionPathFromRegistry", "Error occurred in retrieving QB directory:" + e.Message);
                ShowMessageBox("The folder path couldn't be located on your computer. Try adding the exclusions again. If the issue persists, contact Support for assistance.");
            }
            Logger.writeExit("QBToolsHubViewModel", "AddDefenderExclusionPathFromRegistry");
            return isDefaultExclusionAdded;
        }

        private void LaunchCommandAddDefenderExclusion()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandAddDefenderExclusion");

            // The success message is shown only when at least one exclusion was added. Failures
            // have already been reported by the methods below.
            if (AddDefenderExclusionPathFromRegistry())
            {
                ShowMessageBox(QBADDEXCLUSIONMESSAGE);
            }
            else
            {
                Logger.write("QBToolsHubViewModel", "LaunchCommandAddDefenderExclusion", "No exclusion is added to Windows Security");
            }

            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandAddDefenderExclusion");
        }

        private void LaunchCommandCleanInstallTool()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandCleanInstallTool");
            // The batch file runs only after explicit confirmation, because the message warns that
            // it resets the registration of every installed QuickBooks Desktop. Cancel leaves
            // everything untouched.
            MessageBoxResult messageBoxResult = MessageBox.Show(MESSAGEFOR3371, "3371 Error Fix", MessageBoxButton.OKCancel);

            switch (messageBoxResult)
            {
                case MessageBoxResult.OK:
                    string appName = "3371fix.bat";
                    RunUtility(appName);
                    progressBar = new QBTHProgressBar();
                    progressBar.lbl_ProgressBarStatus.Text = "Please wait while we fix the issue !!";
                    progressBar.ShowDialog();
                    ShowMessageBox(QBTHANKSMESSAGE);
                    break;
                case MessageBoxResult.Cancel:
                    break;
            }

            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandCleanInstallTool");
        }

        /// <summary>
        /// To launch AboutBox.
        /// </summary>
        private void LaunchCommandAboutBox()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandAboutBox");
            qbToolsHubUtility.logger.sendDataToSplunk();
            ShowMessageBox(
                "QuickBooks Tool Hub, Version 1.6.0.8 \nCopyright: Example Vendor, Inc. 2024 \n" +
                "\nWhats New: (scroll down)" +
                "\n-Added download QuickBooks support" +
                "\n-Added QuickFix to Company File tab" +
                "\n-Added Windows Update functionality");

            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandAboutBox");
        }

        /// <summary>
        /// To Reset QuickBooks Desktop password in Canada.
        /// </summary>
        private void LaunchCommandPasswordResetCanada()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandPasswordResetCanada");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://password-reset.vendor.example/qbdt-adv-password-reset-ui/pwdreset?country=ca");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandPasswordResetCanada");
        }

        /// <summary>
        /// To Reset QuickBooks Desktop password in UK.
        /// </summary>
        private void LaunchCommandPasswordResetUK()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandPasswordResetUK");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://password-reset.vendor.example/qbdt-adv-password-reset-ui/pwdreset?country=uk");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandPasswordResetUK");
        }

        /// <summary>
        /// To launch hyperlink to ResetpasswordHyperlink.
        /// </summary>
        private void LaunchCommandPasswordResetSurvey()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandPasswordResetSurvey");
            Process.Start("https://support.vendor.example/learn-support/en-us/reset-passwords/reset-your-password-for-quickbooks-desktop/00/201660");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandPasswordResetSurvey");
        }

        /// <summary>
        /// To launch hyperlink to NetworkIssueHyperlink.
        /// </summary>
        private void LaunchCommandNetworkIssueSurvey()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandNetworkIssueSurvey");
            Process.Start("https://support.vendor.example/learn-support/en-us/configure-for-multiple-users/set-up-and-install-a-multi-user-network-for-quickbooks-desktop/00/203684");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandNetworkIssueSurvey");

        }

        /// <summary>
        /// To launch hyperlink to FixMyProgramHyperlink.
        /// </summary>
        private void LaunchCommandFixMyProgramHelp()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandFixMyProgramHelp");
            Process.Start("https://support.vendor.example/learn-support/en-us/help-article/open-programs/solutions-quickbooks-stopped-working/L0D0CMjhL_US_en_US");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandFixMyProgramHelp");

        }

        /// <summary>
        /// To launch hyperlink to InstallationHyperlink.
        /// </summary>
        private void LaunchCommandFixMyInstallationSurvey()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandFixMyInstallationSurvey");
            Process.Start("https://docs.google.com/forms/d/e/1FAIpQLSdWohu5KGzqBjGVqv9VCpCKc2zRyaD_d-iAD1tOwntSnNF_eg/viewform");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandFixMyInstallationSurvey");
        }




        /// <summary>
        /// To launch hyperlink to File Doctor Article.
        /// </summary>
        private void LaunchCommandFileDoctorArticle()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandFileDoctorArticle");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://support.vendor.example/community/Help-Articles/QuickBooks-File-Doctor-Fix-your-Damaged-Company-File-or-Network/m-p/206094");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandFileDoctorArticle");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_QBES.
        /// </summary>
        private void LaunchCommandHyperlink_QBES()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_QBES");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://go.vendor.example/qbdt");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_QBES");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_PROPRESUPPORT.
        /// </summary>
        private void LaunchCommandHyperlink_PROPRESUPPORT()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_PROPRESUPPORT");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://go.vendor.example/qbdt");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_PROPRESUPPORT");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_QBSUPPORT.
        /// </summary>
        private void LaunchCommandHyperlink_QBSUPPORT()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_QBSUPPORT");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://support.vendor.example/community/Help-articles/ct-p/help-articles-us?label=QuickBooks%20Desktop");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_QBSUPPORT");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_QBCommunity.
        /// </summary>
        private void LaunchCommandHyperlink_QBCommunity()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_QBCommunity");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://support.vendor.example/learn-support/us-quickbooks-community/misc/03/community-us");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_QBCommunity");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_CAMPs.
        /// </summary>
        private void LaunchCommandHyperlink_CAMPs()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_CAMPs");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://camps.vendor.example/");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_CAMPs");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_QBDesktopOffers.
        /// </summary>
        private void LaunchCommandHyperlink_QBDesktopOffers()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_QBDesktopOffers");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://support.vendor.example/desktop/");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_QBDesktopOffers");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_QBProvideFeedback.
        /// </summary>
        private void LaunchCommandHyperlink_QBProvideFeedback()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_QBProvideFeedback");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://www.surveymonkey.com/r/qbtoolhub");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_QBProvideFeedback");
        }

        /// <summary>
        /// To launch hyperlink to Hyperlink_PasswordResetArticle.
        /// </summary>
        private void LaunchCommandHyperlink_PasswordResetArticle()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandHyperlink_PasswordResetArticle");
            qbToolsHubUtility.logger.sendDataToSplunk();
            Process.Start("https://support.vendor.example/community/Account-management/Reset-your-password-for-QuickBooks-Desktop/td-p/201660");
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandHyperlink_PasswordResetArticle");
        }

        /// <summary>
        /// To Launch SmartLook.
        /// </summary>
        private void LaunchCommandSmartLook()
        {
            Logger.writeEntry("QBToolsHubViewModel", "LaunchCommandSmartLook");
            qbToolsHubUtility.logger.sendDataToSplunk();
            try
            {
                // The current year is passed as a string, for example "2025". Any failure to start
                // screen sharing falls back to the message below.
                new ScreenShareInit().Launch(qbToolsHubUtility.logger, "QBToolsHub", System.DateTime.Now.Year.ToString(), "Production");
            }
            catch (Exception e)
            {
                Logger.write("QBToolsHubViewModel", "LaunchCommandSmartLook", "Error occured:" + e.Message);
                // Shown for any exception from the screen-share launch, so the user still has a
                // way to reach the service.
                ShowMessageBox("Please visit the URL : http://glance.vendor.example/");
            }
            Logger.writeExit("QBToolsHubViewModel", "LaunchCommandSmartLook");
        }

        #endregion
    }
}
