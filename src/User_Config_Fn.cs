using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Security.AccessControl;

namespace DCv2
{
    #region .NET Config file data model
    /// <summary>
    /// Property names are the setting names in the file. Read_File and Write_File find them by
    /// reflection, so renaming a property orphans its saved value and the default applies.
    /// </summary>
    public class User_Config_Struct
    {
        public bool bStartup { get; set; } = true; //通知中心未開啟DC：true / DC已開啟：FALSE //B14: User had set PELRAVEL Center Startup with clientIO. true means user select Startup with client IO.
        public bool bAlways_Update { get; set; } = true; //DC開啟時，抓更新 //B14: // with on ,not update. Update users by the latest contents when open app
        public uint UI_Style { get; set; } = 2; //判斷現行UI
        public uint OS_LCID { get; set; } = 1033; // 使用者位在作業系統的語系ID
        public bool bAzure_Collect { get; set; } = true;//回傳使用者隱私資料//B14 Share product usage information with PELRAVEL (Anonymous).
        public bool bNever_Remind_SDK { get; set; } = false;//不提示更新軟體//B14 Never remind me about the latest PELRAVEL Center tools and software updates
        public bool bGDPR { get; set; } = true;//B14 The terms of service and privacy statement
        public double WindowWidth { get; set; } = 0; //當app關閉時，更改width. default是0為大視窗 //B14: record window size
        public double WindowHeight { get; set; } = 0; //當app關閉時，更改height. default是0為大視窗 //B14: record window size
        public bool bWelcomePage { get; set; } = true;//For Welcome page
        public bool Inno_LANG { get; set; } = false;//For Celling inno setup language
        public string CurFeature { get; set; } = "Utility";//記錄最後存取，用於Drag and drog還原點時可以回到原始位置
        public int ServicePID { get; set; } = 0;
        public bool UserSelectLang { get; set; } = false;//For checking if use select language by using GUI
        public string UpdateSDK_Version { get; set; } = "";
        public string PID { get; set; } = "";
        public string Install_Cmd { get; set; } = "";
        public string SID { get; set; } = "";
        public string Features_Sequence { get; set; } = "";
        public int Temperature { get; set; } = 0;//For tempeturn 0:Celsius 1:Fahrenheit 2:Kelvin
        public string UI_Combination_Style { get; set; } = "125"; // default
        public uint SDK_Retry_Count { get; set; } = 0; 
        public uint Config_Skin_NewID { get; set; } = 0;//For current new skin ID
        public string Config_Skin_NewID_GetTime { get; set; } = "0";//For Last Time get skin ID。
        public string Change_UI_Style_Time { get; set; } = "0";//For Last Time change UI Style。
        public string Config_Skin_NewDevice { get; set; } = "";
    }

    class User_Config_Fn
    {
        /// <summary>
        /// Limits Write_File to a single retry instead of unbounded recursion.
        /// </summary>
        private bool b_Write_Retrying = false;

        #region User_Config_FN
        /// <summary>
        /// Expects the layout Write_File emits: a line holding the quoted name, then a value line.
        /// A missing file returns all defaults.
        /// </summary>
        internal User_Config_Struct Read_File(string path)
        {
            User_Config_Struct list = new User_Config_Struct();

            if (File.Exists(path))
            {
                string[] str_readall = File.ReadAllLines(path);//.NET file content.
                PropertyInfo[] pi = list.GetType().GetProperties();

                try
                {
                    for (int i = 0; i < str_readall.Length; i++)//Loop line
                    {
                        //loop seaching the propertyName in the file
                        foreach (PropertyInfo pr in pi)
                        {
                            // Substring test on the quoted name. The first property, in reflection
                            // order, whose quoted name appears on the line wins.
                            if (str_readall[i].Contains(@"""" + pr.Name + @""""))//Check if properyName is contained in the file
                            {
                                try
                                {
                                    //if contain, assign
                                    if (pr.PropertyType.Name.Equals("Boolean"))
                                        pr.SetValue(list, Convert.ToBoolean(Get_Word(str_readall[i + 1])));

                                    if (pr.PropertyType.Name.Equals("UInt32"))
                                        pr.SetValue(list, Convert.ToUInt32(Get_Word(str_readall[i + 1])));

                                    if (pr.PropertyType.Name.Equals("Int32"))
                                        pr.SetValue(list, Convert.ToInt32(Get_Word(str_readall[i + 1])));

                                    if (pr.PropertyType.Name.Equals("Double"))
                                        pr.SetValue(list, To_double(Get_Word(str_readall[i + 1])));

                                    if (pr.PropertyType.Name.Equals("String"))
                                        pr.SetValue(list, Get_Word(str_readall[i + 1]));

                                    if (!pr.PropertyType.Name.Equals("Boolean") && !pr.PropertyType.Name.Equals("UInt32") && !pr.PropertyType.Name.Equals("Double") && !pr.PropertyType.Name.Equals("double") && !pr.PropertyType.Name.Equals("String") && !pr.PropertyType.Name.Equals("Int32"))
                                        Console.WriteLine(pr.PropertyType.Name);

                                    // Skips the value and closing lines. With the loop's i++, this
                                    // lands on the next setting line (i + 3).
                                    i += 2;//get next <setting
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e.ToString());
                                }


                                break;
                            }
                        }

                    }

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                    // Rewrites the file from whatever was parsed so far plus the defaults.
                    Write_File(list, path);
                    SetAccessRights(path);//SDK 900050  start IO at user's count, DC generate setting file and change owner to system, but IO failed to read this file, we can't not a file that not at our authority level
                }
            }

            return list;
        }

        /// <summary>
        /// Returns true whether the file was created or already existed, and false only on an
        /// exception.
        /// </summary>
        internal bool Create_File(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    User_Config_Struct empty = new User_Config_Struct();//Allow loss user setting                
                    Write_File(empty, path);
                    SetAccessRights(path);//SDK 900050
                    return true;
                }
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return false;
            }

        }

        /// <summary>
        /// 23 is 16 spaces of indentation plus "&lt;value&gt;", as Write_File writes it. Text runs
        /// up to the first '&lt;', so "                &lt;value&gt;True&lt;/value&gt;" gives
        /// "True", and the entities Write_File escapes are decoded. Shorter lines throw.
        /// </summary>
        internal string Get_Word(string input)
        {
            //<value>True</value>
            string[] splitword = input.Substring(23).Split('<');
            return System.Net.WebUtility.HtmlDecode(splitword[0]);

        }

        /// <summary>
        /// Uses invariant parsing, so "1280.5" reads the same in every locale. Only a decimal point
        /// is allowed, so any failure, a sign or an exponent returns 0.
        /// </summary>
        internal double To_double(string input)//why this has be separate into a function, because of the name comflict
        {
            double n;
            double.TryParse(input, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out n);
            return n;

        }

        /// <summary>
        /// For each rule, including inherited ones, that is not already FullControl, adds an allow
        /// FullControl rule for the current user, so IO at the user's account can use the file;
        /// other identities keep the rules they have. A failing rule is ignored and the loop
        /// continues.
        /// </summary>
        private void SetAccessRights(string fileName)
        {
            FileSecurity fSecurity = File.GetAccessControl(fileName);
            var rules = fSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));

            string user = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            foreach (FileSystemAccessRule rule in rules)
            {
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    FileSecurity currentAccessControl = File.GetAccessControl(fileName);
                    FileSystemAccessRule lFileSystemAccessRule = new FileSystemAccessRule(user, FileSystemRights.FullControl, AccessControlType.Allow);

                    try
                    {
                        currentAccessControl.AddAccessRule(lFileSystemAccessRule);
                        File.SetAccessControl(fileName, currentAccessControl);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

        }

        #region Write_File
        /// <summary>
        /// Builds the XML text by hand. Values are written in the invariant culture, as To_double
        /// reads them, with '&lt;', '&amp;' and quotes escaped.
        /// </summary>
        internal bool Write_File(User_Config_Struct input, string path)
        {
            try
            {
                //If you dont define ProductVersion in app.configand you pass it, you get the fallowing exception.
                //Exception:Cannot instantiate XmlWriter(<< Settings-Company from System.Configuration.SettingsAttributeDictionary >> is not a valid XPath component in the LocalFileSettingsProvider persistence XPath, '/configuration/userSettings/DCv2.Properties.Settings/setting[@name="ProductVersion"]')
                //Since you dont specifically define the setting in the app.config file, you get the exception

                string TotalF = "";
                #region 
                TotalF += @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
    <userSettings>
        <DCv2.Properties.Settings>
";

                foreach (PropertyInfo n in (input.GetType()).GetProperties())
                {
                    TotalF = TotalF + @"            <setting name=""" + n.Name + @""" serializeAs=""String"">
                <value>" + System.Net.WebUtility.HtmlEncode(Convert.ToString(n.GetValue(input, null), CultureInfo.InvariantCulture)) + @"</value>
            </setting>
";
                }

                TotalF += @"        </DCv2.Properties.Settings>
    </userSettings>
</configuration>
";
                #endregion 
                // Encoding.UTF8 makes the writer emit a byte-order mark.
                using (StreamWriter f2 = new StreamWriter(path, false, System.Text.Encoding.UTF8))
                {
                    f2.Write(TotalF);
                    f2.Flush();//#Issue:.NET捨棄user.config - 2021/06/16 add
                    f2.Close();
                    f2.Dispose();
                }
                SetAccessRights(path);//SDK 900050
                // The copy source is always the file in the current user's SID folder, whatever
                // path was written above.
                File.Copy(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + @"\MSI\PELRAVEL Center\DCv2\" + DataCenter.s_Current_User_SID + @"\user.config", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + @"\MSI\PELRAVEL Center\DCv2\user.config", true);
                SetAccessRights(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData).ToString() + @"\MSI\PELRAVEL Center\DCv2\user.config");

                return true;
            }
            catch (Exception e)
            {

                //IO crash, return a default
                DataCenter.DynamicLoading.Print("Write_File ex=" + e.ToString());
                // Retries once and returns the retry's result.
                if (!b_Write_Retrying)
                {
                    b_Write_Retrying = true;
                    bool bRetry = Write_File(input, path);
                    b_Write_Retrying = false;
                    return bRetry;
                }
                return false;
            }

        }


        #endregion

        #endregion
    }


    #endregion
}
