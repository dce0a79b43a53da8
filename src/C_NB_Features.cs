using Microsoft.Win32;

namespace DCv2
{
    //*********************************************
    //* C_NB_Features class
    //*********************************************
    class C_NB_Features
    {
        /// <summary>
        /// The notebook features are installed: their HKLM key, which also holds the boot time
        /// that CWebClient reads, exists.
        /// </summary>
        internal bool IsSupport()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\PELRAVEL\\One Dragon Center\\NB"))
            {
                return key != null;
            }
        }
    }
}
