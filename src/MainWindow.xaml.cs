using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using CS_CommonAPI;
using CS_CommonAPI.Manager;

namespace DCv2
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        internal Thread Thread_PreLoading = null;

        /// <summary>
        /// The start: reads the user config, links the SDK and loads behind the loading window;
        /// this window shows once loading ends.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            DataCenter._MainWindow = this;
            DataCenter.Uri_AppIcon = new Uri("pack://application:,,,/DCv2;component/Images/AppIcon.png");
            DataCenter.s_Current_User_SID = WindowsIdentity.GetCurrent().User.Value;
            // The per-SID file that User_Config_Fn.Write_File copies to the shared user.config.
            string configFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\DCv2\" + DataCenter.s_Current_User_SID;
            Directory.CreateDirectory(configFolder);
            DataCenter._User_Config_path = configFolder + @"\user.config";
            DataCenter.ucf.Create_File(DataCenter._User_Config_path);
            DataCenter.ucs = DataCenter.ucf.Read_File(DataCenter._User_Config_path);
            C_Communication.Register_DataResponse(EX_SyncFeedback.DataResponse);

            DataCenter._w_loading = new W_Loading();
            Change_Loading_window(true, 0);
            Mouse.OverrideCursor = Cursors.Wait;
            Thread_PreLoading = new Thread(() => PreLoading(false));
            Thread_PreLoading.Start();
        }

        /// <summary>
        /// Shows or hides the loading window with one of its canvases: 0 loading, 1 SDK update,
        /// 2 remove the older centers, 3 exit only (the SDK cannot be used).
        /// </summary>
        internal void Change_Loading_window(bool show, int state)
        {
            W_Loading loading = DataCenter._w_loading;
            loading.cv_loading.Visibility = state == 0 ? Visibility.Visible : Visibility.Collapsed;
            loading.cv_update.Visibility = state == 1 ? Visibility.Visible : Visibility.Collapsed;
            loading.cv_notify_Remove_DC_CC_BC.Visibility = state == 2 ? Visibility.Visible : Visibility.Collapsed;
            loading.cv_allowUAC.Visibility = state == 3 ? Visibility.Visible : Visibility.Collapsed;
            if (show)
                loading.Show();
            else
                loading.Hide();
        }

        /// <summary>
        /// Checks the user and the machine, then asks to remove the older centers or to update
        /// the SDK where needed, else goes on to the SDK. afterRemoval skips the older centers.
        /// </summary>
        internal void PreLoading(bool afterRemoval)
        {
            DataCenter.CurUserIsAdmin = DataCenter._w_loading.Check_UserAccount_IsAdmin_V3();
            DataCenter.IsPELRAVEL = Is_PELRAVEL_Machine();
            DataCenter._NB_Features = new C_NB_Features();
            if (!afterRemoval)
            {
                DataCenter.bInstalled_DC = Has_AppxPackage("*9426SYVANOINTERNATION.DragonCenter*");
                DataCenter.bInstalled_CC = Has_AppxPackage("*9426SYVANOINTERNATION.CreatorCenter*");
                DataCenter.bInstalled_BC = Has_AppxPackage("*9426SYVANOINTERNATION.BusinessCenter*");
                if (DataCenter.bInstalled_DC || DataCenter.bInstalled_CC || DataCenter.bInstalled_BC)
                {
                    DataCenter.bShow_DC_CC_BC_Install = true;
                    Dispatcher.BeginInvoke(new Action(() => Change_Loading_window(true, 2)));
                    return;
                }
            }

            string packagedSDK = DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe";
            Version packaged;
            Version installed = Installed_SDK_Version();
            if (!DataCenter.ucs.bNever_Remind_SDK && File.Exists(packagedSDK) && installed != null
                && Version.TryParse(FileVersionInfo.GetVersionInfo(packagedSDK).FileVersion, out packaged) && packaged > installed)
            {
                Get_PlatformInfo(); //The update reads the platform type
                DataCenter.bShow_Update_SDK = true;
                Dispatcher.BeginInvoke(new Action(() => Change_Loading_window(true, 1)));
                return;
            }
            Communication_To_SDK_than_Loading_UI();
        }

        /// <summary>
        /// Gets the platform info from the SDK, then shows the welcome page or loads the UI.
        /// Without a usable reply the SDK cannot be used, and only Exit is offered.
        /// </summary>
        internal void Communication_To_SDK_than_Loading_UI()
        {
            DataCenter.PELRAVEL_Central_Server_Status = Get_PlatformInfo();
            if (!DataCenter.PELRAVEL_Central_Server_Status)
            {
                Show_SDK_Install_Incomplete("no platform info from SDK");
                return;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (DataCenter.ucs.Config_Skin_NewID != 0)
                    new C_LoadSkin().LoadSkin_BitmapImage(DataCenter.ucs.Config_Skin_NewID, Application.Current.Resources);
                if (DataCenter.ucs.bWelcomePage)
                {
                    Canvas_WelCome.Children.Add(new UC_WelComePage());
                    Canvas_WelCome.Visibility = Visibility.Visible;
                    DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Visible;
                    Change_Loading_window(false, 0);
                    Mouse.OverrideCursor = null;
                    Show();
                }
                else
                    new Thread(PreLoading_UI).Start();
            }));
        }

        /// <summary>
        /// Asks the SDK for the platform info and sets it as EX_EventHandler does: the user's
        /// settings over the reply, an empty HID list for none. False without a usable reply.
        /// </summary>
        private bool Get_PlatformInfo()
        {
            try
            {
                byte[] reply = C_Client.SendData(9999, C_Features.CMD_PlatformInfo);
                DataCenter.PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(Encoding.UTF8.GetString(reply));
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print("Get_PlatformInfo ex = " + ex.Message);
                return false;
            }
            if (DataCenter.PlatformInfo.HIDInfo_Ext == null)
                DataCenter.PlatformInfo.HIDInfo_Ext = new List<Struct_Ext_HIDInfo_V1>();
            DataCenter.PlatformInfo.UI_Platform = DataCenter.ucs.UI_Style;
            DataCenter.PlatformInfo.DisplayLCID = DataCenter.ucs.OS_LCID;
            DataCenter.PlatformInfo.Degree_Temperature = DataCenter.ucs.Temperature;
            return true;
        }

        /// <summary>
        /// Loads the plugins, then hides the loading window and shows this one.
        /// </summary>
        internal void PreLoading_UI()
        {
            DataCenter.DynamicLoading.Load_Plugins(DataCenter.CurrentWorkPath + "Plugins");
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Change_Loading_window(false, 0);
                Canvas_Notify.Visibility = Visibility.Collapsed;
                Mouse.OverrideCursor = null;
                Show();
            }));
        }

        /// <summary>
        /// Runs the packaged SDK installer elevated and waits for it. bSilent installs without
        /// its pages, bNB with the notebook features; both false is the plain install.
        /// </summary>
        internal SDKInstallResult Run_CMDTool_SDK_Install(bool bSilent, bool bNB)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe");
            startInfo.UseShellExecute = true;
            startInfo.Verb = "runas";
            startInfo.Arguments = (bNB ? "/NB " : "") + (bSilent ? "/verysilent /norestart" : "");
            try
            {
                using (Process install = Process.Start(startInfo))
                {
                    install.WaitForExit();
                    DataCenter.DynamicLoading.Print("SDK install exit code = " + install.ExitCode);
                    return install.ExitCode == 0 ? SDKInstallResult.Success : SDKInstallResult.Failed;
                }
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == 1223) //ERROR_CANCELLED: the user refused UAC
            {
                DataCenter.DynamicLoading.Print("SDK install UAC cancelled.");
                return SDKInstallResult.UACCancelled;
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print("SDK install ex = " + ex.Message);
                return SDKInstallResult.Failed;
            }
        }

        internal void Continue_Loading_After_SDK_Install()
        {
            new Thread(() => Wait_SDK_than_Loading_UI(() => Process.GetProcessesByName("PELRAVEL.CentralServer").Length != 0)).Start();
        }

        internal void Continue_Loading_After_SDK_AutoUpdate(string version)
        {
            Version target = new Version(version);
            new Thread(() => Wait_SDK_than_Loading_UI(() =>
            {
                Version installed = Installed_SDK_Version();
                return Process.GetProcessesByName("PELRAVEL.CentralServer").Length != 0 && installed != null && installed >= target;
            })).Start();
        }

        internal void Show_SDK_Install_Incomplete(string reason)
        {
            DataCenter.DynamicLoading.Print("SDK install incomplete: " + reason);
            Dispatcher.BeginInvoke(new Action(() => Change_Loading_window(true, 3)));
        }

        /// <summary>
        /// Waits up to two minutes for the SDK to be ready, then loads on.
        /// </summary>
        private void Wait_SDK_than_Loading_UI(Func<bool> ready)
        {
            for (int i = 0; i < 120; i++)
            {
                if (ready())
                {
                    Communication_To_SDK_than_Loading_UI();
                    return;
                }
                Thread.Sleep(1000);
            }
            Show_SDK_Install_Incomplete("SDK was not ready in time");
        }

        /// <summary>
        /// The installed SDK's version, or null where none is installed.
        /// </summary>
        private static Version Installed_SDK_Version()
        {
            Version version;
            return Version.TryParse(C_Registry.GetKeyValue("Component\\SDK", "Version"), out version) ? version : null;
        }

        private static bool Is_PELRAVEL_Machine()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Manufacturer FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementBaseObject system in searcher.Get())
                    {
                        if (Convert.ToString(system["Manufacturer"]).IndexOf("PELRAVEL", StringComparison.OrdinalIgnoreCase) >= 0)
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print("Is_PELRAVEL_Machine ex = " + ex.Message);
            }
            return false;
        }

        private static bool Has_AppxPackage(string pattern)
        {
            try
            {
                using (System.Management.Automation.PowerShell PowerShellInstance = System.Management.Automation.PowerShell.Create())
                {
                    PowerShellInstance.AddScript("get-appxpackage " + pattern);
                    return PowerShellInstance.Invoke().Count > 0;
                }
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print("Has_AppxPackage ex = " + ex.Message);
                return false;
            }
        }
    }
}
