using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace DCv2
{
    //*********************************************
    //* C_DynamicLoading class
    //*********************************************
    /// <summary>
    /// Loads the plugins and writes the program's log.
    /// </summary>
    class C_DynamicLoading
    {
        internal List<Struct_IPlugin_UI> List_IPlugin_UI = new List<Struct_IPlugin_UI>();
        private C_OptionalDependency optionalDependency;

        internal C_DynamicLoading()
        {
            optionalDependency = new C_OptionalDependency(Print);
        }

        internal void Print(string text)
        {
            CS_CommonAPI.C_Log.Print(text);
        }

        /// <summary>
        /// Adds every IPlugin of each DLL in the folder and hands it the platform info. A DLL that
        /// cannot load is skipped and logged once.
        /// </summary>
        internal void Load_Plugins(string folder)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string dll in Directory.GetFiles(folder, "*.dll"))
            {
                List<IPlugin> plugins = optionalDependency.Invoke(dll, "Load_Plugins", () => Find_Plugins(dll), new List<IPlugin>());
                foreach (IPlugin plugin in plugins)
                {
                    List_IPlugin_UI.Add(new Struct_IPlugin_UI { ID = plugin.ID, ComponentName = plugin.ComponentName, _IPlugin = plugin });
                    plugin.Transfer_StructData(DataCenter.PlatformInfo);
                    Print("Load plugin " + plugin.ComponentName + " ID = " + plugin.ID);
                }
            }
        }

        private static List<IPlugin> Find_Plugins(string dll)
        {
            List<IPlugin> plugins = new List<IPlugin>();
            foreach (Type type in Assembly.LoadFrom(dll).GetTypes())
            {
                if (typeof(IPlugin).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
                    plugins.Add((IPlugin)Activator.CreateInstance(type));
            }
            return plugins;
        }
    }
}
