/*
 * Answers incoming requests at once and does the work on a new thread. A request to ID 9999 whose
 * first 8 bytes match Event_USBDeviceChange goes to EX_EventHandler.USBDeviceChange with that
 * header removed. A request to any other positive ID is forwarded as a command to the plugin with
 * that ID.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

using CS_CommonAPI; //CS_CommonAPI
using CS_CommonAPI.Manager; //Communication API: wcx_communication_api.dll

namespace DCv2
{
    static class EX_SyncFeedback
    {
        /// <summary>
        /// Header compared against the first 8 bytes of requests addressed to ID 9999.
        /// </summary>
        internal static byte[] Event_USBDeviceChange = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x01, 0x04 };

        /// <summary>
        /// The reply is returned before the thread has done any work, so it cannot reflect how the
        /// request was handled.
        /// </summary>
        internal static byte[] DataResponse(Struct_RequestData RequestData)//異步處理
        {
            // Empty data is answered without starting a thread.
            if (RequestData.Data.Length == 0)
            {
                return new byte[] { 0x02, 0x06, 0x08, 0x02 };// CMD_FAIL
            }

            new Thread(new ThreadStart(() =>
            {

                if (RequestData.DestID == 9999)
                {
                    if (C_API.CompareBytes(RequestData.Data, Event_USBDeviceChange, 0, 8) == 0)
                    {
                        C_Log.Print(String.Format("Event_USBDeviceChange [{0}] : {1}.", RequestData.SourceID, C_API.BytesToStr(RequestData.Data)));

                        // Payload after the 8-byte header; data of exactly 8 bytes gives an empty
                        // array.
                        byte[] Data = new byte[RequestData.Data.Length - 8];
                        Array.Copy(RequestData.Data, 8, Data, 0, Data.Length);
                        EX_EventHandler.USBDeviceChange(Data);
                    }
                }
                else if (RequestData.DestID > 0)//Native Plugin
                {
                    if (DataCenter.DynamicLoading.List_IPlugin_UI != null)
                    {
                        // FindIndex gives the first plugin whose ID equals DestID, or -1 when none
                        // does.
                        int _index = DataCenter.DynamicLoading.List_IPlugin_UI.FindIndex(
                            delegate (Struct_IPlugin_UI x)
                            {
                                return x.ID.Equals(RequestData.DestID);
                            }
                        );

                        if (_index > -1)
                        {
                            if (DataCenter.DynamicLoading.List_IPlugin_UI[_index]._IPlugin != null)
                            {
                                try
                                {
                                    DataCenter.DynamicLoading.List_IPlugin_UI[_index]._IPlugin.Transfer_Command(RequestData.Data);
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
            })).Start();

            // The same four bytes as the empty-data reply above.
            return new byte[] { 0x02, 0x06, 0x08, 0x02 };// CMD_FAIL

        }

    }
}
