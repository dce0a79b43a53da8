/*
 * Settings page whose controls open notices on the main window. The data-collection box starts
 * from the user config. Unchecking either box fills the prompt text on the main window's pop
 * window, then shows that window over the whole-page mask through Show_PopWindow. Checking a box
 * again does nothing here.
 */
using System.Windows;
using System.Windows.Controls;

namespace DCv2
{
    /// <summary>
    /// UC_Setting.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Setting : UserControl
    {
        public UC_Setting()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire each time the page is loaded again, so the box is reset from the
            // saved setting every time.
            cb_gather_Info.IsChecked = DataCenter.ucs.bAzure_Collect;
        }

        /// <summary>
        /// Unchecking asks first: UC_PopWindow's Yes turns the collection off, No checks it again.
        /// </summary>
        private void Cb_gather_Info_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, and comparing it to false skips both true and null, so only an
            // unchecked box prompts.
            if (cb_gather_Info.IsChecked == false)
            {
                DataCenter._MainWindow._UC_PopWindow.Txt_Notify.Text = "Stop sharing product usage information with PELRAVEL?";
                Show_PopWindow(false);
            }
        }

        private void Check_WindowUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (check_WindowUpdate.IsChecked == false)
            {
                DataCenter._MainWindow._UC_PopWindow.Txt_WindowsUpdate_Notify.Text = "Stop getting PELRAVEL Center updates through Windows Update?";
                Show_PopWindow(true);
            }
        }

        /// <summary>
        /// Shows the Windows Update part of UC_PopWindow, or else its data-collection part, over
        /// the mask.
        /// </summary>
        private void Show_PopWindow(bool bWindowsUpdate)
        {
            // Only one of the two borders stays visible, so the pop window shows the text its
            // caller just set. True shows the Windows Update text, false the data-collection text.
            DataCenter._MainWindow._UC_PopWindow.br_Notiffy.Visibility = bWindowsUpdate ? Visibility.Collapsed : Visibility.Visible;
            DataCenter._MainWindow._UC_PopWindow.br_WindowsUpdate_Notiffy.Visibility = bWindowsUpdate ? Visibility.Visible : Visibility.Collapsed;
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Visible;
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Visible;
            DataCenter._MainWindow.Canvas_PopWindow.Visibility = Visibility.Visible;
        }

        private void Btn_OpenSourceLicense_Click(object sender, RoutedEventArgs e)
        {
            // The license uses the same mask and Grid_Notify as the pop window, but shows
            // Canvas_License in place of Canvas_PopWindow.
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Visible;
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Visible;
            DataCenter._MainWindow.Canvas_License.Visibility = Visibility.Visible;
        }
    }
}
