using System;
using System.Reflection;
using System.Text;

namespace DCv2
{
    //*********************************************
    //* DataCenter class
    //*********************************************
    /// <summary>
    /// Shared state of the program. The two windows are kept in object fields behind typed
    /// properties, and nothing here needs Windows or WPF before the start sets it, so the non-UI
    /// classes can log and read the settings without them.
    /// </summary>
    static class DataCenter
    {
        /// <summary>
        /// Created once with the type and never replaced here, so every caller and test shares one
        /// plugin list.
        /// </summary>
        internal static C_DynamicLoading DynamicLoading = new C_DynamicLoading();

        private static object _main_window = null;
        /// <summary>
        /// The setter takes only a MainWindow, so the field holds null or a MainWindow and the
        /// getter's cast cannot fail. It returns null until the window is set.
        /// </summary>
        internal static MainWindow _MainWindow
        {
            get { return (MainWindow)_main_window; }
            set { _main_window = value; }
        }

        private static object _loading_window = null;
        /// <summary>
        /// Same as _MainWindow: null until set, and only a W_Loading can be stored.
        /// </summary>
        internal static W_Loading _w_loading
        {
            get { return (W_Loading)_loading_window; }
            set { _loading_window = value; }
        }

        /// <summary>
        /// Null until set; tests assign it and put null back afterwards.
        /// </summary>
        internal static Struct_PlatformInfo PlatformInfo = null;
        internal static User_Config_Struct ucs = new User_Config_Struct();
        internal static User_Config_Fn ucf = new User_Config_Fn();
        internal static string _User_Config_path = "";
        internal static string s_Current_User_SID = "";
        internal static string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory; //Program folder, ends with a separator
        internal static StringBuilder sb = null; //Registered serial numbers, see CWebClient
        internal static System.Windows.Forms.NotifyIcon notifyIcon = null;
        internal static C_NB_Features _NB_Features = null;

        internal static string ProjectName = "PELRAVEL Center";
        /// <summary>
        /// Read once, when the type first initializes.
        /// </summary>
        internal static string MS_Store_Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        internal static Uri Uri_AppIcon = null; //pack URI, set at start once WPF knows the scheme

        internal static bool IsPELRAVEL = false; //The machine's maker
        internal static bool CurUserIsAdmin = false;
        internal static bool bShow_Update_SDK = false;
        internal static bool bShow_DC_CC_BC_Install = false;
        internal static bool bInstalled_DC = false;
        internal static bool bInstalled_CC = false;
        internal static bool bInstalled_BC = false;
        internal static bool StartupApp = false;
        internal static bool PELRAVEL_Central_Server_Status = false;
    }
}
