/*
 * Gives the tests unique temp folders, a free loopback port, a polling wait for work done on other
 * threads, and the reply bytes the tests expect for a failed command.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace DCv2.Tests
{
    static class TestHelpers
    {
        /// <summary>
        /// The reply that tests expect from EX_SyncFeedback.DataResponse.
        /// </summary>
        internal static readonly byte[] CMD_FAIL = new byte[] { 0x02, 0x06, 0x08, 0x02 };

        internal static string New_Temp_Folder()
        {
            // A GUID in the name keeps folders from different tests or runs apart.
            string folder = Path.Combine(Path.GetTempPath(), "DCv2.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static int Free_Port()
        {
            // Port 0 lets the system choose a free port; it is released before it is returned, so
            // another process could take it before the caller binds.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Waits up to 20 seconds for the condition, which may throw while it is not yet met.
        /// </summary>
        internal static void Wait_For(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                try
                {
                    if (condition())
                        return;
                }
                catch (IOException)
                {
                }
                Thread.Sleep(20);
            }
            // A last check after the timeout, so a failure shows as an assertion, or as the
            // exception the condition throws.
            Assert.True(condition());
        }
    }
}
