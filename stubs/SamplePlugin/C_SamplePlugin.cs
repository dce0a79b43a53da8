// A sample plugin, standing in for the component plugins that DCv2 hosts: it logs the platform
// info and each command that DCv2 hands it.
using CS_CommonAPI;
using DCv2;

namespace SamplePlugin
{
    public class C_SamplePlugin : IPlugin
    {
        public int ID { get { return 1001; } }
        public string ComponentName { get { return "Sample Plugin"; } }

        public void Transfer_StructData(Struct_PlatformInfo platformInfo)
        {
            if (platformInfo != null)
                C_Log.Print(ComponentName + " platform UI = " + platformInfo.UI_Platform + ", LCID = " + platformInfo.DisplayLCID);
        }

        public void Transfer_Command(byte[] command)
        {
            C_Log.Print(ComponentName + " command " + C_API.BytesToStr(command));
        }
    }
}
