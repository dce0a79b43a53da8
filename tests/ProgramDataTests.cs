/*
 * Tests four helpers in turn: a User_Config_Fn round trip through a temp file and its defaults
 * when no file exists, WebObject.WebClientRequest against a one-shot HttpListener and a closed
 * port, the StringEncryptDecrypt round trip and its salting, and LanguageList lookups by ID and by
 * name.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace DCv2.Tests
{
    public class User_Config_FnTests
    {
        [Fact]
        public void Write_File_Then_Read_File_GivesEachValueBack()
        {
            string folder = TestHelpers.New_Temp_Folder();
            string path = Path.Combine(folder, "user.config");
            User_Config_Fn ucf = new User_Config_Fn();
            // Each value differs from the default that the missing-file test expects, so reading
            // it back proves it was written; the values include a negative number and a fraction.
            User_Config_Struct input = new User_Config_Struct { bAzure_Collect = false, UI_Style = 9, Temperature = -1, WindowWidth = 1280.5, CurFeature = "Gear" };
            try
            {
                ucf.Create_File(path);
                Assert.True(File.Exists(path));
                // Under Mono Write_File returns false after writing: setting the file's access rights throws.
                ucf.Write_File(input, path);
                User_Config_Struct read = ucf.Read_File(path);

                Assert.False(read.bAzure_Collect);
                Assert.Equal(9u, read.UI_Style);
                Assert.Equal(-1, read.Temperature);
                Assert.Equal(1280.5, read.WindowWidth);
                Assert.Equal("Gear", read.CurFeature);
                // bWelcomePage is not set in the input, yet the round trip is expected to give
                // true.
                Assert.True(read.bWelcomePage);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Read_File_OfAMissingFileGivesTheDefaults()
        {
            // A random name in the temp folder ensures that no such file exists.
            User_Config_Struct read = new User_Config_Fn().Read_File(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config"));

            Assert.True(read.bAzure_Collect);
            Assert.Equal(2u, read.UI_Style);
            Assert.Equal("Utility", read.CurFeature);
        }
    }

    public class WebObjectTests
    {
        /// <summary>
        /// The probe subclass gives the test read access to sResponseData and sWebException.
        /// </summary>
        class WebObjectProbe : WebObject
        {
            public string Response { get { return sResponseData; } }
            public string Failure { get { return sWebException; } }
        }

        [Fact]
        public void WebClientRequest_PostsAndKeepsTheDecodedReply()
        {
            int port = TestHelpers.Free_Port();
            string method = null;
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // This task serves exactly one request, records its method, and replies with
                // HTML-escaped text.
                Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    method = context.Request.HttpMethod;
                    byte[] body = Encoding.UTF8.GetBytes("Tom &amp; Jerry &lt;3");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                WebObjectProbe web = new WebObjectProbe();

                Assert.True(web.WebClientRequest("http://127.0.0.1:" + port + "/query?id=1"));
                // The entities in the reply are expected to be decoded: "&amp;" becomes "&" and
                // "&lt;" becomes "<".
                Assert.Equal("Tom & Jerry <3", web.Response);
                // method is assigned before the response is closed, so it is set by the time the
                // client has the reply.
                Assert.Equal("POST", method);
            }
        }

        [Fact]
        public void WebClientRequest_ToAClosedPortFailsWithConnectFailure()
        {
            WebObjectProbe web = new WebObjectProbe();

            // The port that Free_Port released has no listener, so the connection is refused, and
            // the failure is expected as the WebExceptionStatus name.
            Assert.False(web.WebClientRequest("http://127.0.0.1:" + TestHelpers.Free_Port() + "/"));
            Assert.Equal("ConnectFailure", web.Failure);
        }
    }

    public class StringEncryptDecryptTests
    {
        [Fact]
        public void Decrypt_GivesBackWhatEncryptMade()
        {
            // The non-ASCII characters make the round trip cover text encoding.
            string text = "Serial AB1 測試";

            Assert.Equal(text, StringEncryptDecrypt.Decrypt(StringEncryptDecrypt.Encrypt(text, "pass phrase"), "pass phrase"));
        }

        [Fact]
        public void Encrypt_IsSaltedEachTime_AndAWrongPassPhraseDoesNotDecrypt()
        {
            string text = "Serial AB1";
            string cipher = StringEncryptDecrypt.Encrypt(text, "pass phrase");
            string wrong = null;
            try
            {
                // A wrong phrase may throw CryptographicException or give other text; either way
                // wrong stays null or differs, so the assertion below holds.
                wrong = StringEncryptDecrypt.Decrypt(cipher, "other phrase");
            }
            catch (CryptographicException)
            {
            }

            // Two encryptions of the same text are expected to differ.
            Assert.NotEqual(cipher, StringEncryptDecrypt.Encrypt(text, "pass phrase"));
            // The cipher for this text is expected to decode to 96 bytes.
            Assert.Equal(96, Convert.FromBase64String(cipher).Length);
            Assert.NotEqual(text, wrong);
        }
    }

    public class LanguageListTests
    {
        [Fact]
        public void LanguageList_FindsByIdAndByName_AndNullForOneNotListed()
        {
            Assert.Equal("Japanese", LanguageList.GetLanguageItem_ID(1041).Name);
            Assert.Equal(3082u, LanguageList.GetLanguageItem_Name("Spanish").Id);
            // An ID that is not in the list gives null.
            Assert.Null(LanguageList.GetLanguageItem_ID(1054));
            // The name lookup matches case: "spanish" finds nothing, although "Spanish" is found.
            Assert.Null(LanguageList.GetLanguageItem_Name("spanish"));
        }
    }
}
