namespace DCv2
{
    //*********************************************
    //* C_Features class
    //*********************************************
    /// <summary>
    /// Commands of the SDK protocol: an 8-byte header 05 03 01 08 followed by the command.
    /// </summary>
    static class C_Features
    {
        internal static byte[] CMD_PlatformInfo = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x01 };
        internal static byte[] CMD_USB_DeviceChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x01, 0x04 };
        internal static byte[] CMD_SDK_CollectData_OFF = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x02, 0x00 };
    }
}
