/*
 * Refreshes the shared platform information after a USB device change and passes it to every
 * loaded UI plugin. USBDeviceChange asks the service at ID 9999 for platform info and parses the
 * UTF-8 JSON reply into DataCenter.PlatformInfo. It then overlays the user's UI style, language
 * and temperature settings and makes two passes over the plugin list. In the first pass every
 * plugin receives the new struct; in the second, every plugin receives the USB device-change
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using CS_CommonAPI;
using CS_CommonAPI.Manager;

namespace DCv2
{
    /// <summary>
    /// EX_SyncFeedback calls into this class from a newly started worker thread, so the plugin
    /// calls below run on that thread.
    /// </summary>
    static class EX_EventHandler
    {
        //custom plugin
        internal static byte[] CMD_USB_DBT_DEVICEARRIVAL = new byte[] { 0x08, 0x00, 0x00, 0x00 };
        internal static byte[] CMD_USB_DBT_DEVICEREMOVECOMPLETE = new byte[] { 0x08, 0x00, 0x00, 0x04 };


        /// <summary>
        /// USB裝置有變化時，通知SDK的Class
        /// </summary>
        /// <param name="ArrByteData">內容數值同EVENT_DEVICECHANGE(dbch_uuid)</param>
        internal static void USBDeviceChange(byte[] ArrByteData)
        {
            try
            {
                // Blocking request to ID 9999; a null reply throws at Length, and the outer catch
                // logs it.
                byte[] ByteArrayData = C_Client.SendData(9999, C_Features.CMD_PlatformInfo);
                // A reply of zero or one byte counts as no data, and nothing is refreshed or sent
                // to plugins.
                if (ByteArrayData.Length > 1)
                {
                    string GetDetectResult = System.Text.Encoding.UTF8.GetString(ByteArrayData);//byte array to string.
                    // PlatformInfo is replaced even when parsing gives null; the null checks below
                    // then skip all plugin work.
                    DataCenter.PlatformInfo = EX_JSON.JSONDeSerializer<Struct_PlatformInfo>(GetDetectResult);//JSON to Struct.

                    DataCenter.DynamicLoading.Print("CurUserIsAdmin = " + DataCenter.PlatformInfo?.CurUserIsAdmin.ToString());

                    if (DataCenter.PlatformInfo != null)
                    {
                        // Plugins always receive a non-null HID extension list, which is empty
                        // when the reply had none.
                        if (DataCenter.PlatformInfo.HIDInfo_Ext == null)
                            DataCenter.PlatformInfo.HIDInfo_Ext = new List<Struct_Ext_HIDInfo_V1>();
                    }

                    if (DataCenter.PlatformInfo != null)
                    {
                        DataCenter.DynamicLoading.Print("EX_EventHandler Begin refresh platforminfo from SDK - USB device data.");
                        // These fields come from DataCenter.ucs, not from the reply, so each
                        // refresh reapplies the current UI style, display LCID and temperature
                        // setting.
                        DataCenter.PlatformInfo.UI_Platform = DataCenter.ucs.UI_Style;
                        DataCenter.PlatformInfo.DisplayLCID = DataCenter.ucs.OS_LCID;

                        DataCenter.PlatformInfo.Degree_Temperature = DataCenter.ucs.Temperature;

                        // Each plugin call has its own try. A failing plugin is logged with its
                        // component name, and the rest still get the data.
                        for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_UI.Count; i++)
                        {
                            if (DataCenter.DynamicLoading.List_IPlugin_UI[i]._IPlugin != null)
                            {
                                try
                                {
                                    DataCenter.DynamicLoading.List_IPlugin_UI[i]._IPlugin.Transfer_StructData(DataCenter.PlatformInfo);
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.DynamicLoading.Print("EX_EventHandler USB Transfer_StructData ex = " + ex.Message.ToString() + " " + DataCenter.DynamicLoading.List_IPlugin_UI[i].ComponentName);
                                }
                            }
                        }

                        // Runs only after the first loop, so every plugin already holds the new
                        // struct before any plugin is told the devices changed.
                        for (int i = 0; i < DataCenter.DynamicLoading.List_IPlugin_UI.Count; i++)
                        {
                            if (DataCenter.DynamicLoading.List_IPlugin_UI[i]._IPlugin != null)
                            {
                                try
                                {
                                    DataCenter.DynamicLoading.List_IPlugin_UI[i]._IPlugin.Transfer_Command(C_Features.CMD_USB_DeviceChange);
                                }
                                catch (Exception ex)
                                {
                                    DataCenter.DynamicLoading.Print("EX_EventHandler USB ex = " + ex.Message.ToString() + " " + DataCenter.DynamicLoading.List_IPlugin_UI[i].ComponentName);
                                }
                            }
                        }

                        DataCenter.DynamicLoading.Print("EX_EventHandler End refresh platforminfo from SDK - USB device data.");
                    }
                }

            }
            catch (Exception ex) { DataCenter.DynamicLoading.Print("EX_EventHandler Detect USB device = " + ex.Message); }

        }

    }
}
