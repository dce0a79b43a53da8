namespace DCv2
{
    //*********************************************
    //* IPlugin interface
    //*********************************************
    /// <summary>
    /// What a plugin DLL implements; C_DynamicLoading creates each one it finds.
    /// </summary>
    public interface IPlugin
    {
        int ID { get; }
        string ComponentName { get; }
        void Transfer_StructData(Struct_PlatformInfo platformInfo);
        void Transfer_Command(byte[] command);
    }

    //*********************************************
    //* Struct_IPlugin_UI class
    //*********************************************
    public class Struct_IPlugin_UI
    {
        public int ID;
        public string ComponentName;
        public IPlugin _IPlugin;
    }
}
