/*
 * Handles the buttons of the pop-up prompts shown over the main window. Each handler closes the
 * notification grid, the pop-up canvas and the page mask, and the two No handlers tick the related
 * setting box back on. The data-collection Yes path also clears the collection flag in user
 * settings, saves the settings and sends an off command through the client, logging a success
 * reply.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DCv2
{
    /// <summary>
    /// UC_PopWindow.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PopWindow : UserControl
    {
        public UC_PopWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 手動彈窗 Azure收集資料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Yes_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Canvas_PopWindow.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Hidden;
            // The flag is cleared before the save so the written file records collection as off; a
            // failed write is only logged, and the command is still sent afterwards.
            DataCenter.ucs.bAzure_Collect = false;
            try
            {
                DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);
            }
            catch (Exception ex)
            {
                DataCenter.DynamicLoading.Print($"gather_Info_Click ex.StackTrace = {ex.StackTrace.ToString()}");
            }
            byte[] receiveData = CS_CommonAPI.C_Client.SendData(9999, C_Features.CMD_SDK_CollectData_OFF);

            // Only a one-byte reply equal to 0x01 is logged; a reply of any other length or value
            // passes silently.
            if (receiveData.Length == 1)
            {
                if (receiveData[0] == 0x01)
                {
                    DataCenter.DynamicLoading.Print("SDK_CollectData_OFF");
                }
                else
                {

                }
            }

        }

        private void Btn_No_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Canvas_PopWindow.Visibility = Visibility.Hidden;
            // Ticks cb_gather_Info again so the settings page still shows collection as on after
            // this prompt is declined.
            DataCenter._MainWindow._UC_Setting.cb_gather_Info.IsChecked = true;
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Hidden;
        }

        private void Btn_WindowsUpdate_Yes_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Canvas_PopWindow.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Hidden;
        }

        private void Btn_WindowsUpdate_No_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Canvas_PopWindow.Visibility = Visibility.Hidden;
            DataCenter._MainWindow._UC_Setting.check_WindowUpdate.IsChecked = true;
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Hidden;
        }
    }
}
