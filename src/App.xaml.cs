using System.Windows;

namespace DCv2
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The main window stays hidden until loading ends; it shows the loading window first.
            new MainWindow();
        }
    }
}
