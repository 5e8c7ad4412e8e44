/*
 * Checks whether a newer version of the running program exists and hands the install off to a
 * separate downloader process. CheckUpdate starts a background thread that tries each update-XML
 * URL until one download succeeds. It parses the file into UpdateInfo, compares its version with
 * the entry assembly's, then raises Completed, or OnError on failure. MessageUpdateInfo and
 * InstallUpdate read UpdateInfo, so they need a finished check. On acceptance, the downloader and
 * unzip.exe are copied into a temp working folder, and the downloader is started with five quoted
 * arguments.
 */
using System;
using System.Windows;
using System.Text;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Xml;



using Microsoft.WindowsAPICodePack.Dialogs;


namespace YUpdater
{
    public class Updater
    {

        /// <summary>
        /// The trailing backslash matters because every path under this folder is built by plain
        /// string concatenation.
        /// </summary>
        public static string UpdaterWorkingPath = System.IO.Path.GetTempPath() + @"YUpdater\";
        /// <summary>
        /// Each download attempt writes to this same file, and checkUpdateXML reads it back after
        /// the loop.
        /// </summary>
        public static string UpdateXMLStoreLoc = UpdaterWorkingPath + @"Update.xml";



        /// <summary>
        /// This is a struct, so its members are assigned in place; NeedUpdate stays false until a
        /// check has completed.
        /// </summary>
        public UpdateInformation UpdateInfo;

        /// <summary>
        /// These are candidate URLs for the update XML, tried in array order.
        /// </summary>
        private string[] infoXML;

        /// <summary>
        /// Raised from the background download thread, so handlers that touch UI must marshal to
        /// the UI thread.
        /// </summary>
        public event EventHandler Completed;
        public event ErrorEventHandler OnError;
        private TaskDialog updateInfoDialog;

        public Updater(string[] infoXML)
        {
            this.infoXML = infoXML;
        }

        public void CheckUpdate()
        {
            
            // Created before the thread starts because DownloadFile cannot write into a folder
            // that does not exist.
            Directory.CreateDirectory(UpdaterWorkingPath);
            Thread updater_thread = new Thread(downloadXML);
            // A background thread does not keep the process alive if the application exits
            // mid-check.
            updater_thread.IsBackground = true;
            updater_thread.Start();
           
        }


        public void InstallUpdate(string YUpdateDownloaderPath, string unzipPath, string processesNeedToExit="")
        {
            if (!UpdateInfo.NeedUpdate)
            {
                throw new Exception("Do Not Need To Update");
            }
            //Copy YUpdater.exe unzip.exe to Temp Direction
            
            if (processesNeedToExit == "")
            {
                // With no list given, the entry assembly's own name is used as the process to
                // exit.
                processesNeedToExit = Assembly.GetEntryAssembly().GetName().Name;
            }
            // Both copies overwrite earlier ones, so the downloader runs from the temp folder
            // rather than from the install folder it is given.
            File.Copy(YUpdateDownloaderPath, UpdaterWorkingPath + "Updater.exe", true);
            File.Copy(unzipPath, UpdaterWorkingPath + "unzip.exe", true);
            string url = UpdateInfo.DownloadURL;

            string getURL = UpdateInfo.GetURL;
            Process ps = new Process();
            ps.StartInfo.FileName = UpdaterWorkingPath + "Updater.exe";
            // Positional order is download URL, install folder, path inside the zip, info page
            // URL, then process names.
            ps.StartInfo.Arguments = " " + quoteArgument(url) + " " +
                quoteArgument(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location)) + " " + quoteArgument(UpdateInfo.ZipInnerPath) + " " + quoteArgument(getURL) + " " + quoteArgument(processesNeedToExit);
            ps.Start();
        }

        /// <summary>
        /// Quotes one argument using Windows command-line rules: backslashes are doubled only when
        /// they precede a quote or the closing quote. For example, say "hi" becomes "say \"hi\"",
        /// and C:\a b\ becomes "C:\a b\\". Null is treated as empty and yields "".
        /// </summary>
        private static string quoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value ?? "")
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(ch);
            }
            // The trailing backslash run is doubled so the closing quote is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        private void downloadXML()
        {
            WebClient wc = new WebClient();
            try
            {
                bool success = false;
                foreach (string xmlURL in infoXML)
                {
                    // success is checked at the top of each pass, so the loop stops after the
                    // first download that does not throw.
                    if (success)
                    {
                        break;
                    }
                    success = true; //Initialize it to true;
                    try
                    {
                        wc.DownloadFile(xmlURL, UpdateXMLStoreLoc);
                    }

                    catch
                    {
                        success = false;
                    }

                }
                // An empty URL list also lands here, because success never becomes true.
                if (!success)
                {
                    throw new Exception("Download UpdateInfo Error");
                }
                // Parse errors are reported inside checkUpdateXML. Exceptions from isNeedUpdate or
                // a Completed handler fall to the catch below.
                checkUpdateXML();
            }
            catch (Exception ex)
            {
                // With no OnError subscriber, the failure is dropped silently.
                if (OnError != null)
                {
                    OnError(this, new ErrorEventArgs(ex));
                }
                
            }
            finally
            {
                wc.Dispose();
            }
            
        }
        public void CopyGetURLToClipboard()
        {
            Thread t = new Thread(setURLToClipboard);
            // The clipboard needs an STA thread, and this dedicated thread provides one even when
            // the caller is MTA.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        private void setURLToClipboard()
        {
            System.Windows.Clipboard.SetText(UpdateInfo.GetURL);
        }

        /// <summary>
        /// Holds the process list from MessageUpdateInfo until a button handler calls
        /// startInstallUpdate.
        /// </summary>
        private String processesNeedToExit = "";


        public void MessageUpdateInfo(bool notifyWhenNoUpdate,string processesNeedToExit="")
        {
           
            // Before a completed check, NeedUpdate is still the struct default false, so this
            // branch is taken.
            if (!UpdateInfo.NeedUpdate)
            {
                if (notifyWhenNoUpdate)
                {
                    System.Windows.MessageBox.Show("你正在使用的是最新版本，不需要更新。", "没有发现更新");
                }
            }
            else
            {
                this.processesNeedToExit = processesNeedToExit;
                // Falls back to a plain OK/Cancel message box where task dialogs are unavailable.
                if (!TaskDialog.IsPlatformSupported)
                {
                    MessageBoxResult r = System.Windows.MessageBox.Show("发现更新：\n" + "版本："
                        + UpdateInfo.Version + "\n" + "更新：\n"
                        + UpdateInfo.WhatsNew + "\n\n"
                        + "点击\"确定\"下载更新\n" +
                          "点\"取消\"将下载地址复制到剪贴板", "发现更新", MessageBoxButton.OKCancel);

                    if (r == MessageBoxResult.OK) //点击确定下载
                    {
                        startInstallUpdate();
                    }
                    else if (r == MessageBoxResult.Cancel)  //点击取消 拷贝下载地址到剪贴板
                    {
                        CopyGetURLToClipboard();
                    }

                }

                else
                {
                    updateInfoDialog = new TaskDialog();



                    updateInfoDialog.Cancelable = true;
                    updateInfoDialog.Caption = "发现新版本";

                    updateInfoDialog.HyperlinksEnabled = true;
                    // The footer link points to GetURL and is opened by
                    // updateInfoDialog_HyperlinkClick.
                    updateInfoDialog.FooterText = "<a href=\"" + UpdateInfo.GetURL + "\">查看完整更新信息...</a>";
                    // Without standard buttons, the dialog offers only the two command links plus
                    // the close allowed by Cancelable.
                    updateInfoDialog.StandardButtons = TaskDialogStandardButtons.None;
                    updateInfoDialog.Icon = TaskDialogStandardIcon.Information;
                    updateInfoDialog.InstructionText = "发现新版本: " + UpdateInfo.Version;
                    updateInfoDialog.Text = UpdateInfo.WhatsNew;
                    updateInfoDialog.ExpansionMode = TaskDialogExpandedDetailsLocation.Hide;

                    updateInfoDialog.HyperlinkClick += updateInfoDialog_HyperlinkClick;
                    TaskDialogCommandLink downloadButton = new TaskDialogCommandLink("downloadButton", "自动下载并安装更新");
                    // Shows the shield icon next to this choice.
                    downloadButton.ShowElevationIcon = true;
                    downloadButton.Click += downloadButton_Click;
                    TaskDialogCommandLink cancelButton = new TaskDialogCommandLink("cancelButton", "将下载地址复制到剪贴板");
                    cancelButton.Click += cancelButton_Click;
                    updateInfoDialog.Controls.Add(downloadButton);
                    updateInfoDialog.Controls.Add(cancelButton);
                   
                    updateInfoDialog.Show();

                }
            }
        }

        void cancelButton_Click(object sender, EventArgs e)
        {
            CopyGetURLToClipboard();
            // The clipboard copy runs on its own thread, so the dialog closes without waiting for
            // it.
            updateInfoDialog.Close();
        }

        void downloadButton_Click(object sender, EventArgs e)
        {
            startInstallUpdate();
        }
        void updateInfoDialog_HyperlinkClick(object sender, TaskDialogHyperlinkClickedEventArgs e)
        {
            Thread thread = new Thread(() =>
            {
                // LinkText holds the anchor's href, which Process.Start opens with the default
                // handler; the extra thread keeps the dialog responsive.
                Process.Start(e.LinkText);
            });
            thread.Start();
        }

        private void startInstallUpdate()
        {
            // Expects YUpdateDownloader.exe and unzip.exe beside the entry executable.
            string thisPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string YUpdaterPath = thisPath + @"\YUpdateDownloader.exe";
            string unzipPath = thisPath + @"\unzip.exe";
            InstallUpdate(YUpdaterPath, unzipPath, processesNeedToExit);
        }

        /// <summary>
        /// Takes the first Version and WhatsNew elements and the first UpdateInfo element's GetURL,
        /// DownloadURL and ZipInnerPath attributes. A missing element or attribute throws, which
        /// reports OnError, clears NeedUpdate and skips Completed.
        /// </summary>
        private void checkUpdateXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(UpdateXMLStoreLoc);
                UpdateInfo.Version = xmlDoc.GetElementsByTagName("Version")[0].InnerText;
                UpdateInfo.GetURL = xmlDoc.GetElementsByTagName("UpdateInfo")[0].Attributes["GetURL"].Value;
                UpdateInfo.WhatsNew = xmlDoc.GetElementsByTagName("WhatsNew")[0].InnerText;
                // "##" marks line breaks, so "Fix A##Fix B" shows as two lines.
                UpdateInfo.WhatsNew = UpdateInfo.WhatsNew.Replace("##", "\n");
                UpdateInfo.DownloadURL = xmlDoc.GetElementsByTagName("UpdateInfo")[0].Attributes["DownloadURL"].Value;
                UpdateInfo.ZipInnerPath = xmlDoc.GetElementsByTagName("UpdateInfo")[0].Attributes["ZipInnerPath"].Value;
            }
            catch (Exception e)
            {
                if (OnError != null)
                {
                    OnError(this, new ErrorEventArgs(e));
                }
                UpdateInfo.NeedUpdate = false;

                return;
            }

            isNeedUpdate();
            if (Completed != null)
            {
                Completed(this, new EventArgs());
            }
        }


        private void isNeedUpdate()
        {
            Version currentVersion = Assembly.GetEntryAssembly().GetName().Version;
            Version remoteVersion;
            bool isNewer = Version.TryParse(UpdateInfo.Version, out remoteVersion)
                ? currentVersion < remoteVersion
                : currentVersion.ToString().CompareTo(UpdateInfo.Version) < 0;
            if (isNewer)
            {
                UpdateInfo.NeedUpdate = true;
            }
            else
            {
                UpdateInfo.NeedUpdate = false;
            }
        }

    }
    /// <summary>
    /// Holds the parsed update data; as a value type, assigning it elsewhere copies every field.
    /// </summary>
    public struct UpdateInformation
    {
        public bool NeedUpdate;
        public string Version;
        public string GetURL;
        public string WhatsNew;
        public string DownloadURL;
        public string ZipInnerPath;
    }


}
