/*
 * Registers a device serial number with a remote registration server in two phases, and retries
 * each phase. CheckServerHasRecord creates a new WebClient on each call and picks the phase from
 * BootTime. An empty value POSTs the encoded serial to a check endpoint. Any other value sends a
 * GET carrying the serial and a date. The upload handler records a serial answered "y" in the
 * shared DataCenter.sb list and an ini file, and sends any other reply on to the GET phase. The
 * download handler returns to the check phase after a success and retries the GET after a failure,
 * with per-instance counters capping each loop at three.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.Eventing.Reader;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;

namespace DCv2
{
    //*********************************************
    //* CWebClient class
    //*********************************************
    public class CWebClient
    {
        /// <summary>
        /// Static, so all instances share it; created lazily the first time a check reply is "y".
        /// </summary>
        internal static IniFile iniFile = null;
        /// <summary>
        /// Replaced on every CheckServerHasRecord call; both completion handlers dispose whatever
        /// client the field holds when they run.
        /// </summary>
        WebClient client_Post = null;

        /// <summary>
        /// Kept from the last call so that retries started from the handlers target the same
        /// serial.
        /// </summary>
        public string SerialNumber = "";
        public string ServerHost = "https://register.vendor.example"; //Registration server of both URLs
        /// <summary>
        /// Last sType passed in; used as the URL path segment for retries and in log lines.
        /// </summary>
        public string type;

        /// <summary>
        /// Failed-GET retries; reset to 0 only when all three retries are used up, so a later chain
        /// can retry again.
        /// </summary>
        private int Connect_count = 0;
        /// <summary>
        /// Times a successful GET has restarted the check phase; never reset, so an instance
        /// restarts it at most three times.
        /// </summary>
        private int Check_count = 0;
        /// <summary>
        /// Failed-POST retries; never reset, so after three failures further POST errors on this
        /// instance end at once.
        /// </summary>
        private int Upload_count = 0;

        public CWebClient()
        {
        }

        public void CheckServerHasRecord(string barCode, string BootTime, string sType)
        {
            // A new client is needed on each call because the handlers dispose the previous one;
            // both handlers are attached to this new client only.
            client_Post = new WebClient();
            // Uses the system proxy with the current user's default network credentials.
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            client_Post.Proxy = proxy;
            // The form-urlencoded header matches the NameValueCollection that UploadValuesAsync
            // posts.
            client_Post.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            client_Post.Encoding = Encoding.UTF8;
            client_Post.UploadValuesCompleted += new UploadValuesCompletedEventHandler(client_UploadValuesCompleted);
            client_Post.DownloadStringCompleted += new DownloadStringCompletedEventHandler(Client_Post_DownloadStringCompleted);
            SerialNumber = barCode;
            type = sType;
            try
            {
                //*API check SN
                if (BootTime == "")
                {
                    // An empty BootTime selects the check phase, whose reply is handled in
                    // client_UploadValuesCompleted.
                    DataCenter.DynamicLoading.Print("API Check Start");
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("b", EncodeBase64Url(barCode)); //POST parameter name is b
                    // Example: with sType "nb" the POST goes to ServerHost +
                    // "/ap_register/nb_check/".
                    string checkurl = $"{ServerHost}/ap_register/{sType}_check/";
                    // Returns at once; network errors arrive later through e.Error in the handler,
                    // not through the catch below.
                    client_Post.UploadValuesAsync(new Uri(checkurl), nvc);

                }
                else
                {
                    // Any non-empty BootTime only selects the GET phase; the value passed in is
                    // always replaced below.
                    DataCenter.DynamicLoading.Print("Userbuy Send Start");
                    //*API check Data
                    if (sType == "nb" || sType == "aio")
                    {
                        // Cleared so that a failed registry read leaves it empty and the today
                        // fallback below applies.
                        BootTime = "";
                        try
                        {
                            BootTime = CS_CommonAPI.C_Registry.GetKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\One Dragon Center\\NB", "BootTime");
                        }
                        catch { }
                        if (BootTime == "")
                        {
                            try
                            {
                                DataCenter.DynamicLoading.Print("Now Time:" + DateTime.Now.ToShortDateString());
                                // Invariant culture keeps the literal '/' separators and the
                                // four-digit year whatever the user's regional settings are.
                                BootTime = DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                DataCenter.DynamicLoading.Print("DateEx:" + ex.ToString());
                            }
                        }
                    }
                    else
                    {
                        DataCenter.DynamicLoading.Print("Time Now:" + DateTime.Now.ToString());
                        BootTime = DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // The serial goes in the path and the date in the b query value, with s fixed;
                    // the reply is handled in Client_Post_DownloadStringCompleted.
                    string uploadurl = $"{ServerHost}/ap_register/{sType}/{barCode}?b={BootTime}&s=Liveupdate";
                    client_Post.DownloadStringAsync(new Uri(uploadurl));
                }
            }
            catch (Exception e)
            {
                // Catches only synchronous failures here, such as an invalid Uri; failures of the
                // asynchronous request itself reach the handlers.
                DataCenter.DynamicLoading.Print("CheckServerHasRecord ex = " + e.Message.ToString());
            }
        }

        // Base64編碼字符串；輸入EncodeBase64Url,輸出Base64編碼字符串
        public static string EncodeBase64Url(string input)
        {
            // Example: "ab?" becomes standard Base64 "YWI/" and then "YWI_"; "a" becomes "YQ=="
            // and then "YQ", because only padding can contain '=' and splitting on it keeps the
            // data before the padding.
            byte[] bytes = Encoding.UTF8.GetBytes(input); // 获取字符串字节流
            string base64 = Convert.ToBase64String(bytes); // 转换为Base64编码

            // 可选：进行URL安全编码
            // USN 兼容性
            // Base64 標拼中使用 “+” 和 ”/“ 兩個字符，而 “+”和 ”/ ”在url中具有特殊含義，不可直接使用。
            // 必須轉換成其它字符才可以作為 URL 參數傳遞。
            // 標準 Base64     RFC 4648 Base64 Base64-URL（RFC 4648）
            // 62              +              -（URL 安全）       No
            // 63              /              _（URL 安全）       No
            // 末尾填充        =              = 或省略        Yes
            // 行分隔符        (*新增)        無              No
            // 符合URL
            base64 = base64.Split('=')[0]; // 去除末尾可能的多余字符
            base64 = base64.Replace('+', '-'); // 替换非URL安全字符
            base64 = base64.Replace('/', '_'); // 替换非URL安全字符
            return base64;
        }

        private void client_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            //Get response

            try
            {
                // Disposes the client that finished before any retry below replaces the field.
                client_Post.Dispose();

                if ((e.Error != null)) //fail
                {
                    DataCenter.DynamicLoading.Print("API Check Error");
                    // Example: failures with Upload_count at 0, 1 and 2 retry at once with no
                    // delay; a fourth failure only logs.
                    if ((Upload_count < 3)) //error retry
                    {
                        Upload_count = (Upload_count + 1);
                        DataCenter.DynamicLoading.Print("Upload String Try" + Upload_count.ToString());
                        CheckServerHasRecord(SerialNumber, "", type);
                    }
                    else
                    {
                        DataCenter.DynamicLoading.Print("API Check Error out 3");
                        return;
                    }
                }
                else
                {
                    if ((e.Result != null)) //connect
                    {
                        // The reply is decoded as UTF-8 and lowercased; only an exact "y", with no
                        // surrounding whitespace, counts as a found record.
                        if ((System.Text.Encoding.UTF8.GetString(e.Result).ToLower() == "y")) //find record
                        {
                            if (iniFile == null)
                            {
                                iniFile = new IniFile(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PELRAVEL\\Register\\LightUp.cfg");
                            }
                            string SNdata = iniFile.IniReadValue("API_Check", "SN");
                            // On first use the shared builder is seeded with the stored list so
                            // that new serials are appended to it.
                            if (DataCenter.sb == null)
                            {
                                DataCenter.sb = new StringBuilder();
                                DataCenter.sb.Append(SNdata);
                            }

                            // Example: stored "A1" and serial "B2" give "A1,B2"; with nothing
                            // stored the builder is empty, so no leading comma is added. Serials
                            // already in the list are not checked for, so a serial can appear
                            // twice.
                            if (DataCenter.sb.Length != 0)
                            {
                                DataCenter.sb.Append(",");
                            }
                            DataCenter.sb.Append(SerialNumber);

                            // The file is written only when the joined list differs from the value
                            // just read.
                            if (!SNdata.Equals(DataCenter.sb.ToString()))
                            {
                                iniFile.IniWriteValue("API_Check", "SN", DataCenter.sb.ToString());
                            }
                            DataCenter.DynamicLoading.Print("API Check y Type:" + type);
                            return;
                        }

                        // Any reply other than "y", including "n", moves to the GET phase by
                        // passing a non-empty BootTime.
                        DataCenter.DynamicLoading.Print("API Check n Type:" + type);
                        CheckServerHasRecord(SerialNumber, "1", type);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print("UploadValues ex = " + ex.Message.ToString());
            }
        }

        private void Client_Post_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                client_Post.Dispose();
                // After a successful GET the check POST is sent again; the response body is not
                // read. The fourth success for an instance ends the chain.
                if ((e.Cancelled == false && e.Error == null))
                {
                    DataCenter.DynamicLoading.Print("Download String Success");
                    if ((Check_count < 3))
                    {
                        Check_count = Check_count + 1;
                        DataCenter.DynamicLoading.Print("Download String Try" + Check_count.ToString());
                        CheckServerHasRecord(SerialNumber, "", type);
                    }
                }
                else
                {
                    DataCenter.DynamicLoading.Print("Download String Fail");
                    // Thread.Sleep blocks whichever thread raises the completion event for one
                    // second before each retry. Example: with Connect_count at 0, 1 and 2 the GET
                    // is retried; at 3 the chain ends and the count is reset.
                    if ((Connect_count < 3)) //error retry
                    {
                        DataCenter.DynamicLoading.Print("Download String Fail Retry:" + Connect_count.ToString());
                        Thread.Sleep(1000);
                        Connect_count = (Connect_count + 1);
                        CheckServerHasRecord(SerialNumber, "1", type);
                    }
                    else
                    {
                        DataCenter.DynamicLoading.Print("Download String Fail End");
                        Connect_count = 0;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print("Post_DownloadString ex = " + ex.Message.ToString());
            }
        }
    }
}
