using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DCv2
{
    /// <summary>
    /// UC_OpenSourceLicense.xaml 的互動邏輯
    /// </summary>
    public partial class UC_OpenSourceLicense : UserControl
    {
        public UC_OpenSourceLicense()
        {
            // InitializeComponent must run first because it creates the txt_ controls the blocks
            // below write to; without it those fields are null and the first assignment throws.
            InitializeComponent();
            // TryFindResource returns null when no resource has the key, and 'as string' yields
            // null for a non-string value; AppendLine(null) then adds only a line break, so a
            // missing key leaves an empty line instead of throwing.
            var Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright 2020-2021 Jordan Fields <jfields@mail.example>\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            // The concatenation happens before the append, and in C# null + "\n" is just "\n", so
            // this line adds at least a blank line even when the key is missing.
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string +"\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            // ToString copies the builder's current text; the variable is then pointed at a new
            // builder rather than cleared, so each panel's text is built independently.
            txt_1.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright 20003-2010 Robin Carter\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_TaskScheduler.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright 2020 Casey Morgan\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_NAudio.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2009 - 2010 Microsoft Coropration, then modifications by Taylor Quinn Brooks 2017 - 2021\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_WindowsAPICodePack.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2011, The Outercurve Foundation. \n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_Facebook.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine("Microsoft Public License (MS-PL)\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_1") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_3") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_4") as string);
            txt_SQLite.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2016 Avery Lane & LiveCharts contributors \n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_LiveCharts.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2018 Drew Parker (@dparker)\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_AbsoluteTouchEx.Text = Data_License.ToString();
        }

        /// <summary>
        /// Hides the three overlay layers on the main window, resets the notification grid's
        /// background and drops the cursor override; it reaches the window through the static
        /// DataCenter._MainWindow, so that reference must be set before the button can be clicked.
        /// </summary>
        private void UC_Btn_exit_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Grid_Notify.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.Canvas_License.Visibility = Visibility.Hidden;
            // Alpha 0 makes the brush fully transparent, so the next overlay that reuses
            // Grid_Notify starts with no tint unless it sets its own.
            DataCenter._MainWindow.Grid_Notify.Background = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0)); // 顏色歸零
            // Setting Cursor to null removes any cursor set directly on the window, so the pointer
            // falls back to whatever the elements under it specify.
            DataCenter._MainWindow.Cursor = null;
        }

        public void Reload_UI()
        {
            var Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright 2020-2021 Jordan Fields <jfields@mail.example>\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_1.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright 20003-2010 Robin Carter\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_TaskScheduler.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright 2020 Casey Morgan\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_NAudio.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2009 - 2010 Microsoft Coropration, then modifications by Taylor Quinn Brooks 2017 - 2021\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_WindowsAPICodePack.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2011, The Outercurve Foundation. \n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_Facebook.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine("Microsoft Public License (MS-PL)\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_1") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_3") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_SQLite_4") as string);
            txt_SQLite.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2016 Avery Lane & LiveCharts contributors \n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_LiveCharts.Text = Data_License.ToString();

            Data_License = new StringBuilder();
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_1") as string);
            Data_License.AppendLine("Copyright (c) 2018 Drew Parker (@dparker)\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_2") as string);
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_3") as string + "\n");
            Data_License.AppendLine(this.TryFindResource("T_DC_FFmpeg_4") as string);
            txt_AbsoluteTouchEx.Text = Data_License.ToString();
        }
    }
}
