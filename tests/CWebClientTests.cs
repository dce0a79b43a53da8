using System.IO;
using System.Threading.Tasks;
using RegisterServer;
using Xunit;

namespace DCv2.Tests
{
    [Collection("DataCenter")]
    public class CWebClientTests
    {
        [Fact]
        public void CheckServerHasRecord_RegistersAnUnknownSerial_AndAddsItToTheIniFile()
        {
            // Free_Port gives a loopback port that was free a moment ago, and the server then
            // listens on it.
            int port = TestHelpers.Free_Port();
            C_RegisterServer server = new C_RegisterServer();
            server.Start(port);
            string folder = TestHelpers.New_Temp_Folder();
            string config = Path.Combine(folder, "Register", "LightUp.cfg");
            CWebClient.iniFile = new IniFile(config);
            DataCenter.sb = null;
            try
            {
                Check("SN-0001", port);
                // Check only starts the task, so the test polls the file until the serial shows
                // up.
                TestHelpers.Wait_For(() => File.ReadAllText(config).Contains("SN=SN-0001"));
                Check("SN-0002", port);
                // The second serial is expected to join the first on the same SN key,
                // comma-separated, so the file ends with exactly two lines.
                TestHelpers.Wait_For(() => File.ReadAllText(config).Contains("SN=SN-0001,SN-0002"));
                Assert.Equal(new[] { "[API_Check]", "SN=SN-0001,SN-0002" }, File.ReadAllLines(config));
            }
            finally
            {
                server.Stop();
                CWebClient.iniFile = null;
                DataCenter.sb = null;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Starts the check off the test's thread, so the client's replies come on the thread pool.
        /// </summary>
        private static void Check(string serial, int port)
        {
            CWebClient client = new CWebClient { ServerHost = "http://127.0.0.1:" + port };
            // The task is not awaited, so an exception inside it does not fail the test directly;
            // only the waits on the file do.
            Task.Run(() => client.CheckServerHasRecord(serial, "", "nb"));
        }
    }
}
