/*
 * Feeds EX_SyncFeedback.DataResponse requests built as Struct_RequestData, and records which
 * plugins get called and in what order through one shared call list. Plugin calls arrive off the
 * test's thread, so each test waits on that list with Wait_For. Each test resets the static plugin
 * list, user config or platform info that it sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CS_CommonAPI;
using CS_CommonAPI.Manager;
using Xunit;

namespace DCv2.Tests
{
    /// <summary>
    /// Requests from the SDK routed by EX_SyncFeedback, and the plugin loader; these share
    /// DataCenter's state.
    /// </summary>
    [Collection("DataCenter")]
    public class SdkLinkTests
    {
        /// <summary>
        /// Each plugin appends "ID data" or "ID command" to a list shared by all plugins, under a
        /// lock, so the test sees the order of calls across plugins. ThrowOnData makes
        /// Transfer_StructData throw after it records the call and keeps the platform info.
        /// </summary>
        class RecordingPlugin : IPlugin
        {
            private readonly List<string> calls;
            public bool ThrowOnData;
            public Struct_PlatformInfo PlatformInfo;
            public readonly List<byte[]> Commands = new List<byte[]>();

            public RecordingPlugin(int id, List<string> calls) { ID = id; this.calls = calls; }
            public int ID { get; }
            public string ComponentName { get { return "Recording " + ID; } }

            public void Transfer_StructData(Struct_PlatformInfo platformInfo)
            {
                lock (calls) calls.Add(ID + " data");
                PlatformInfo = platformInfo;
                if (ThrowOnData)
                    throw new InvalidOperationException("broken plugin");
            }

            public void Transfer_Command(byte[] command)
            {
                lock (calls) calls.Add(ID + " command");
                lock (Commands) Commands.Add(command);
            }
        }

        /// <summary>
        /// Replaces the static plugin list, so plugins from an earlier test are not called.
        /// </summary>
        private static void Use_Plugins(params IPlugin[] plugins)
        {
            DataCenter.DynamicLoading.List_IPlugin_UI.Clear();
            foreach (IPlugin plugin in plugins)
                DataCenter.DynamicLoading.List_IPlugin_UI.Add(new Struct_IPlugin_UI { ID = plugin.ID, ComponentName = plugin.ComponentName, _IPlugin = plugin });
        }

        [Fact]
        public void USBDeviceChange_GivesEveryPluginTheSdksPlatformInfoBeforeTheCommand()
        {
            // These settings are expected to reappear in the plugins' platform info: UI_Style 7 as
            // UI_Platform, OS_LCID 1041 as DisplayLCID, and Temperature 1 as Degree_Temperature.
            DataCenter.ucs = new User_Config_Struct { UI_Style = 7, OS_LCID = 1041, Temperature = 1 };
            List<string> calls = new List<string>();
            // The throwing plugin comes first, so the test also checks that its failure stops
            // neither the next plugin's data nor either plugin's command.
            RecordingPlugin broken = new RecordingPlugin(1, calls) { ThrowOnData = true };
            RecordingPlugin next = new RecordingPlugin(2, calls);
            Use_Plugins(broken, next);

            byte[] request = EX_SyncFeedback.Event_USBDeviceChange.Concat(new byte[] { 0x10, 0x20 }).ToArray();
            // The immediate reply is expected to be CMD_FAIL; the plugins are called after it.
            Assert.Equal(TestHelpers.CMD_FAIL, EX_SyncFeedback.DataResponse(new Struct_RequestData { SourceID = 9999, DestID = 9999, Data = request }));

            TestHelpers.Wait_For(() => { lock (calls) return calls.Count == 4; });
            // Every plugin gets its data before any plugin gets the command.
            Assert.Equal(new[] { "1 data", "2 data", "1 command", "2 command" }, calls);
            // The plugin receives C_Features.CMD_USB_DeviceChange, not the raw request bytes.
            Assert.Equal(C_Features.CMD_USB_DeviceChange, next.Commands.Single());
            // The stand-in's PlatformInfo.json, with the user's settings over it.
            Assert.Equal(Enum_Platform.Intel_gaming, next.PlatformInfo.PlatformType);
            Assert.Equal(3, next.PlatformInfo.PackageData.DefinePackage.Count);
            Assert.Equal(7u, next.PlatformInfo.UI_Platform);
            Assert.Equal(1041u, next.PlatformInfo.DisplayLCID);
            Assert.Equal(1, next.PlatformInfo.Degree_Temperature);
            Assert.Empty(next.PlatformInfo.HIDInfo_Ext);
            // Restores a default User_Config_Struct for the tests that follow.
            DataCenter.ucs = new User_Config_Struct();
        }

        [Fact]
        public void DataResponse_HandsAPluginsRequestToThatPluginAlone_AndAnEmptyOneToNobody()
        {
            List<string> calls = new List<string>();
            RecordingPlugin other = new RecordingPlugin(5, calls);
            RecordingPlugin target = new RecordingPlugin(6, calls);
            Use_Plugins(other, target);
            byte[] command = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x01, 0x02, 0x03, 0x04 };

            // An empty request addressed to plugin 6 is expected to reach no plugin.
            Assert.Equal(TestHelpers.CMD_FAIL, EX_SyncFeedback.DataResponse(new Struct_RequestData { SourceID = 9999, DestID = 6, Data = new byte[0] }));
            Assert.Equal(TestHelpers.CMD_FAIL, EX_SyncFeedback.DataResponse(new Struct_RequestData { SourceID = 9999, DestID = 6, Data = command }));

            TestHelpers.Wait_For(() => { lock (calls) return calls.Count == 1; });
            // After the one expected call, the pause gives any stray delivery time to show up
            // before the test asserts that none came.
            Thread.Sleep(200);
            Assert.Equal(new[] { command }, target.Commands);
            Assert.Empty(other.Commands);
        }

        [Fact]
        public void Load_Plugins_AddsTheSamplePlugin_AndSkipsAndLogsADllThatCannotLoad()
        {
            DataCenter.DynamicLoading.List_IPlugin_UI.Clear();
            // The random marker ties the log match below to this run, not to text left in the same
            // log by an earlier run.
            uint marker = (uint)new Random().Next(1000, int.MaxValue);
            DataCenter.PlatformInfo = new Struct_PlatformInfo { UI_Platform = marker, DisplayLCID = 1033 };
            string folder = TestHelpers.New_Temp_Folder();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SamplePlugin.dll"), Path.Combine(folder, "SamplePlugin.dll"));
            // A five-byte file that is not a loadable assembly, so the loader has one failure to
            // skip.
            File.WriteAllBytes(Path.Combine(folder, "Broken.dll"), new byte[] { 0x4d, 0x5a, 0x00, 0x01, 0x02 });
            try
            {
                DataCenter.DynamicLoading.Load_Plugins(folder);

                // Only the sample plugin is listed; the broken file adds no entry.
                Struct_IPlugin_UI loaded = Assert.Single(DataCenter.DynamicLoading.List_IPlugin_UI);
                Assert.Equal(1001, loaded.ID);
                Assert.Equal("Sample Plugin", loaded.ComponentName);
                string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CS_CommonAPI.log"));
                // The sample plugin logs the platform info it is given, so this line shows that
                // Load_Plugins passed DataCenter.PlatformInfo to it.
                Assert.Contains("Sample Plugin platform UI = " + marker + ", LCID = 1033", log);
                // The failure is logged with the file's full path as the dependency and
                // Load_Plugins as the operation.
                Assert.Contains("dependency=" + Path.Combine(folder, "Broken.dll") + " operation=Load_Plugins", log);
            }
            finally
            {
                DataCenter.DynamicLoading.List_IPlugin_UI.Clear();
                DataCenter.PlatformInfo = null;
                Directory.Delete(folder, true);
            }
        }
    }
}
