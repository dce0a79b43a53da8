// Stand-in for the vendor's CS_CommonAPI.C_Client and, inside SendData, for the SDK service
// ("PELRAVEL.CentralServer") that runs the hardware. It answers what DCv2 sends: the platform
// info from PlatformInfo.json beside the program, 0x01 for collect-data-off and for the SDK
// auto-update request, and the single byte 0x00 for anything else.
using System;
using System.IO;

namespace CS_CommonAPI
{
    public static class C_Client
    {
        // The protocol's command headers; DCv2's C_Features holds the same bytes.
        private static readonly byte[] CMD_PlatformInfo = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x00, 0x01 };
        private static readonly byte[] CMD_SDK_CollectData_OFF = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x00, 0x00, 0x02, 0x00 };
        private static readonly byte[] CMD_AutoUpdateSDK = new byte[] { 0x05, 0x03, 0x01, 0x08, 0xff, 0xff, 0xff, 0xfc };

        /// <summary>
        /// Sends a request to the service with the given ID and returns its reply.
        /// </summary>
        public static byte[] SendData(int id, byte[] data)
        {
            if (C_API.CompareBytes(data, CMD_PlatformInfo, 0, 8) == 0)
            {
                return File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlatformInfo.json"));
            }
            if (C_API.CompareBytes(data, CMD_SDK_CollectData_OFF, 0, 8) == 0 || C_API.CompareBytes(data, CMD_AutoUpdateSDK, 0, 8) == 0)
            {
                return new byte[] { 0x01 };
            }
            return new byte[] { 0x00 };
        }
    }
}
