using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

#nullable disable
namespace DCv2;

public class UC_WelComePage : UserControl, IComponentConnector
{
  internal Grid grid_welcome;
  internal Image img_Display;
  internal StackPanel stack_Title;
  internal TextBlock tb_Title;
  internal Button bt_VedioPlay;
  internal Border br_DisplayStr;
  internal TextBlock tb_DisplayStr;
  internal Image img_Sub1;
  internal Border br_SubTitle1;
  internal TextBlock tb_SubTitle1;
  internal TextBlock tb_SubDescription1;
  internal Image img_Sub2;
  internal TextBlock tb_SubTitle2;
  internal TextBlock tb_SubDescription2;
  internal Image img_Sub3;
  internal TextBlock tb_SubTitle3;
  internal TextBlock tb_SubDescription3;
  internal Path gradient;
  internal Image monitor;
  internal Path bluebar1;
  internal Path bluebar2;
  internal Path bluebar3;
  internal Canvas card;
  internal Path middle_red_line;
  internal Canvas blue_circle;
  internal Path blue_bar;
  internal Canvas red_3_circle;
  internal Path blueball;
  internal Path colorball;
  internal Path blueball1;
  internal Path blueball3;
  internal Path cross;
  internal Path blueball2;
  internal Path lighting;
  internal Path diamond;
  internal Canvas stop;
  internal Button bt_Start;
  internal Button bt_Prev;
  internal Button bt_Next;
  internal Button bt_Skip;
  private bool _contentLoaded;
  private WelCome_DataStruct _welcome_data = new WelCome_DataStruct();
  private List<string> list_Welcome = new List<string>();
  private string str_Current = "PELRAVEL Center";
  private Storyboard storyBoard_welcome = null;

  public UC_WelComePage()
  {
    this.InitializeComponent();
    this.DataContext = this._welcome_data;
    this.list_Welcome.Add("PELRAVEL Center");
    this.Compare_IsSupport_Component();
    DataCenter._MainWindow.Stackpanel_R1.Visibility = Visibility.Collapsed;
    DataCenter._MainWindow.StackPanel_L1.Visibility = Visibility.Collapsed;
    DataCenter._MainWindow.DCv2_Border_Whole_Page_MainItem.Visibility = Visibility.Collapsed;
  }

  private void Compare_IsSupport_Component()
  {
    EX_Support exSupport = new EX_Support(DataCenter.PlatformInfo);
    try
    {
      List<PackageDetailV1> definePackage = DataCenter.PlatformInfo.PackageData.DefinePackage;
      if (definePackage != null)
      {
        foreach (PackageDetailV1 packageDetailV1 in definePackage)
        {
          if (packageDetailV1.Component == "Smart Image Finder")
          {
            if (exSupport.ParseIsSupport(packageDetailV1.Component))
              this.list_Welcome.Add("Smart Image Finder");
          }
          else if (packageDetailV1.Component == "Sound Tune")
          {
            if (exSupport.ParseIsSupport(packageDetailV1.Component))
              this.list_Welcome.Add("Sound Tune");
          }
          else if (packageDetailV1.Component == "System Diagnosis" && exSupport.ParseIsSupport(packageDetailV1.Component))
            this.list_Welcome.Add("System Diagnosis");
        }
      }
    }
    catch (Exception ex)
    {
      DataCenter.DynamicLoading.Print("Check EX_Support failed ex = " + ex.Message.ToString());
    }
  }

  private void Change_Style_Page(string str)
  {
    this.str_Current = str;
    int pageIndex = this.list_Welcome.IndexOf(this.str_Current);
    if (pageIndex == this.list_Welcome.Count - 1 || pageIndex == 0)
      this.bt_Skip.Visibility = Visibility.Collapsed;
    else
      this.bt_Skip.Visibility = Visibility.Visible;
    switch (str)
    {
      case "Vedio":
        return;
      case "PELRAVEL Center":
        this._welcome_data.Title = "PELRAVEL Center";
        this._welcome_data.Display = this.TryFindResource("T_DC_PELRAVEL_WelCome") as string;
        this._welcome_data.img_Display_Visible = Visibility.Collapsed;
        this._welcome_data.Storyboard_Welcome_Visible = Visibility.Visible;
        this._welcome_data.Vedio_Visible = Visibility.Collapsed;
        this._welcome_data.VedioLink = "https://youtu.be/9C3gyC56Occ";
        this._welcome_data.Sub1_Visible = Visibility.Collapsed;
        this._welcome_data.Sub2_Visible = Visibility.Collapsed;
        this._welcome_data.Sub3_Visible = Visibility.Collapsed;
        this.stack_Title.Margin = new Thickness(90.0, 228.0, 0.0, 0.0);
        this.br_DisplayStr.Margin = new Thickness(90.0, 463.0, 0.0, 0.0);
        this.br_DisplayStr.Width = 1220.0;
        this.br_DisplayStr.Height = 768.0;
        if (DataCenter.PlatformInfo.UI_Platform == 9U)
        {
          this._welcome_data.Main_Image = this.TryFindResource("PNG_DCv2_mlg_bg_welcome") as BitmapImage;
          this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
          this._welcome_data.img_Display_Visible = Visibility.Visible;
          this.img_Display.Width = 1550.0;
          this.img_Display.Height = 1600.0;
          this.img_Display.Margin = new Thickness(1250.0, 50.0, 0.0, 0.0);
        }
        else if (DataCenter.PlatformInfo.UI_Platform == 11U)
        {
          this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
          this._welcome_data.img_Display_Visible = Visibility.Collapsed;
        }
        else if (DataCenter.PlatformInfo.UI_Platform == 10U)
        {
          this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
          this._welcome_data.img_Display_Visible = Visibility.Visible;
          this.stack_Title.Visibility = Visibility.Collapsed;
        }
        else if (DataCenter.PlatformInfo.UI_Platform == 12U)
        {
          this._welcome_data.Main_Image = this.TryFindResource("PNG_DCv2_mlg_bg_welcome") as BitmapImage;
          this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
          this._welcome_data.img_Display_Visible = Visibility.Visible;
          this.stack_Title.Visibility = Visibility.Visible;
          this.img_Display.Width = 2065.0;
          this.img_Display.Height = 1648.0;
          this.img_Display.Margin = new Thickness(734.0, 0.0, 0.0, 0.0);
        }
        else if (DataCenter.PlatformInfo.UI_Platform == 13U || DataCenter.PlatformInfo.UI_Platform == 14U || DataCenter.PlatformInfo.UI_Platform == 15U || DataCenter.PlatformInfo.UI_Platform == 16U)
        {
          this._welcome_data.Main_Image = this.TryFindResource("PNG_DCv2_mlg_bg_welcome") as BitmapImage;
          this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
          this._welcome_data.img_Display_Visible = Visibility.Visible;
          this.stack_Title.Visibility = Visibility.Visible;
          this.img_Display.Width = 1550.0;
          this.img_Display.Height = 1648.0;
          this.img_Display.Margin = new Thickness(1250.0, 62.0, 0.0, 0.0);
        }
        else
        {
          if (this.storyBoard_welcome == null)
          {
            this.storyBoard_welcome = (Storyboard) this.TryFindResource("storyboard_welcome");
            this.storyBoard_welcome.Begin();
          }
          else
            this.storyBoard_welcome.Begin();
        }
        this.bt_Start.Visibility = Visibility.Visible;
        this.bt_Next.Visibility = Visibility.Collapsed;
        this.bt_Prev.Visibility = Visibility.Collapsed;
        break;
      case "Smart Image Finder":
        this._welcome_data.img_Display_Visible = Visibility.Visible;
        if (this.storyBoard_welcome != null)
          this.storyBoard_welcome.Stop();
        this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
        this.bt_Start.Visibility = Visibility.Collapsed;
        this.bt_Next.Visibility = Visibility.Visible;
        this.bt_Prev.Visibility = Visibility.Visible;
        this.stack_Title.Margin = new Thickness(213.0, 228.0, 0.0, 0.0);
        this.img_Display.Width = 1675.0;
        this.img_Display.Height = 1380.0;
        this.img_Display.Margin = new Thickness(1125.0, 158.0, 0.0, 0.0);
        this.br_DisplayStr.Margin = new Thickness(213.0, 463.0, 0.0, 0.0);
        this.br_DisplayStr.Width = 1100.0;
        this.br_DisplayStr.Height = 256.0;
        this._welcome_data.Title = this.TryFindResource("SmartImage_Welcome_Component") as string;
        this._welcome_data.Display = this.TryFindResource("SmartImage_Welcome_Title") as string;
        this._welcome_data.Main_Image = this.TryFindResource("PNG_img_ai_folder") as BitmapImage;
        this._welcome_data.imageSource1 = this.TryFindResource("PNG_ic_aitag") as BitmapImage;
        this._welcome_data.imageSource2 = this.TryFindResource("PNG_ic_aifolder") as BitmapImage;
        this._welcome_data.imageSource3 = this.TryFindResource("PNG_ic_aisearch") as BitmapImage;
        this._welcome_data.SubTitle1 = this.TryFindResource("SmartImage_Welcome_SubTitle1") as string;
        this._welcome_data.SubTitle2 = this.TryFindResource("SmartImage_Welcome_SubTitle2") as string;
        this._welcome_data.SubTitle3 = this.TryFindResource("SmartImage_Welcome_SubTitle3") as string;
        this._welcome_data.SubDisplay1 = this.TryFindResource("SmartImage_Welcome_SubDescription1") as string;
        this._welcome_data.SubDisplay2 = this.TryFindResource("SmartImage_Welcome_SubDescription2") as string;
        this._welcome_data.SubDisplay3 = this.TryFindResource("SmartImage_Welcome_SubDescription3") as string;
        int smartImageIndex = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(str));
        if (smartImageIndex > -1)
          this._welcome_data.VedioLink = DataCenter.PlatformInfo.PackageData.DefinePackage[smartImageIndex].InstructionURL;
        this._welcome_data.Vedio_Visible = Visibility.Visible;
        this._welcome_data.Sub1_Visible = Visibility.Visible;
        this._welcome_data.Sub2_Visible = Visibility.Visible;
        this._welcome_data.Sub3_Visible = Visibility.Visible;
        break;
      case "Sound Tune":
        this._welcome_data.img_Display_Visible = Visibility.Visible;
        if (this.storyBoard_welcome != null)
          this.storyBoard_welcome.Stop();
        this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
        this.bt_Start.Visibility = Visibility.Collapsed;
        this.bt_Next.Visibility = Visibility.Visible;
        this.bt_Prev.Visibility = Visibility.Visible;
        this.stack_Title.Margin = new Thickness(213.0, 228.0, 0.0, 0.0);
        this.img_Display.Width = 1675.0;
        this.img_Display.Height = 1380.0;
        this.img_Display.Margin = new Thickness(1125.0, 158.0, 0.0, 0.0);
        this.br_DisplayStr.Margin = new Thickness(213.0, 463.0, 0.0, 0.0);
        this.br_DisplayStr.Width = 1100.0;
        this.br_DisplayStr.Height = 256.0;
        this._welcome_data.Title = this.TryFindResource("NoiceCancel_Welcome_Component") as string;
        this._welcome_data.Display = this.TryFindResource("NoiceCancel_Welcome_Title") as string;
        this._welcome_data.Main_Image = this.TryFindResource("PNG_img_noisecancellation") as BitmapImage;
        this._welcome_data.imageSource1 = this.TryFindResource("PNG_ic_noise") as BitmapImage;
        this._welcome_data.imageSource2 = this.TryFindResource("PNG_ic_optimized") as BitmapImage;
        this._welcome_data.SubTitle1 = this.TryFindResource("NoiceCancel_Welcome_SubTitle1") as string;
        this._welcome_data.SubTitle2 = this.TryFindResource("NoiceCancel_Welcome_SubTitle2") as string;
        this._welcome_data.SubDisplay1 = this.TryFindResource("NoiceCancel_Welcome_SubDescription1") as string;
        this._welcome_data.SubDisplay2 = this.TryFindResource("NoiceCancel_Welcome_SubDescription2") as string;
        this._welcome_data.Vedio_Visible = Visibility.Visible;
        int soundTuneIndex = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(str));
        if (soundTuneIndex > -1)
          this._welcome_data.VedioLink = DataCenter.PlatformInfo.PackageData.DefinePackage[soundTuneIndex].InstructionURL;
        this._welcome_data.Sub1_Visible = Visibility.Visible;
        this._welcome_data.Sub2_Visible = Visibility.Visible;
        this._welcome_data.Sub3_Visible = Visibility.Collapsed;
        break;
      case "System Diagnosis":
        this._welcome_data.img_Display_Visible = Visibility.Visible;
        if (this.storyBoard_welcome != null)
          this.storyBoard_welcome.Stop();
        this._welcome_data.Storyboard_Welcome_Visible = Visibility.Collapsed;
        this.bt_Start.Visibility = Visibility.Collapsed;
        this.bt_Next.Visibility = Visibility.Visible;
        this.bt_Prev.Visibility = Visibility.Visible;
        this.stack_Title.Margin = new Thickness(213.0, 228.0, 0.0, 0.0);
        this.img_Display.Width = 1675.0;
        this.img_Display.Height = 1380.0;
        this.img_Display.Margin = new Thickness(1125.0, 158.0, 0.0, 0.0);
        this.br_DisplayStr.Margin = new Thickness(213.0, 463.0, 0.0, 0.0);
        this.br_DisplayStr.Width = 1100.0;
        this.br_DisplayStr.Height = 256.0;
        this._welcome_data.Title = this.TryFindResource("SystemDiag_Welcome_Component") as string;
        this._welcome_data.Display = this.TryFindResource("SystemDiag_Welcome_Title") as string;
        this._welcome_data.Main_Image = this.TryFindResource("PNG_img_systemdiagnosis") as BitmapImage;
        this._welcome_data.imageSource1 = this.TryFindResource("PNG_ic_aielectricity") as BitmapImage;
        this._welcome_data.imageSource2 = this.TryFindResource("PNG_ic_ssd") as BitmapImage;
        this._welcome_data.SubTitle1 = this.TryFindResource("SystemDiag_Welcome_SubTitle1") as string;
        this._welcome_data.SubTitle2 = this.TryFindResource("SystemDiag_Welcome_SubTitle2") as string;
        this._welcome_data.SubDisplay1 = this.TryFindResource("SystemDiag_Welcome_SubDescription1") as string;
        this._welcome_data.SubDisplay2 = this.TryFindResource("SystemDiag_Welcome_SubDescription2") as string;
        int systemDiagIndex = DataCenter.PlatformInfo.PackageData.DefinePackage.FindIndex(x => x.Component.Equals(str));
        if (systemDiagIndex > -1)
          this._welcome_data.VedioLink = DataCenter.PlatformInfo.PackageData.DefinePackage[systemDiagIndex].InstructionURL;
        this._welcome_data.Vedio_Visible = this._welcome_data.VedioLink != null ? Visibility.Visible : Visibility.Collapsed;
        this._welcome_data.Sub1_Visible = Visibility.Visible;
        this._welcome_data.Sub2_Visible = Visibility.Visible;
        this._welcome_data.Sub3_Visible = Visibility.Collapsed;
        break;
    }
  }

  private void Bt_Start_Click(object sender, RoutedEventArgs e)
  {
    if (this.list_Welcome.Count > 1)
      this.Change_Style_Page(this.list_Welcome[1]);
    else
      this.Bt_Skip_Click(null, null);
  }

  private void Bt_Skip_Click(object sender, RoutedEventArgs e)
  {
    if (this.storyBoard_welcome != null)
      this.storyBoard_welcome.Stop();
    DataCenter.ucs.bWelcomePage = false;
    DataCenter.ucs.bGDPR = false;
    try
    {
      DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);
    }
    catch (Exception ex)
    {
      DataCenter.DynamicLoading.Print("Bt_Skip_Click ex.StackTrace = " + ex.StackTrace.ToString());
    }
    DataCenter._MainWindow.Canvas_WelCome.Visibility = Visibility.Collapsed;
    DataCenter._MainWindow.DCv2_Border_Whole_Page_Mask.Visibility = Visibility.Collapsed;
    DataCenter._MainWindow.Stackpanel_R1.Visibility = Visibility.Visible;
    DataCenter._MainWindow.StackPanel_L1.Visibility = Visibility.Visible;
    DataCenter._MainWindow.DCv2_Border_Whole_Page_MainItem.Visibility = Visibility.Visible;
    DataCenter._MainWindow.Change_Loading_window(true, 0);
    DataCenter.StartupApp = false;
    new Thread(new ThreadStart(DataCenter._MainWindow.PreLoading_UI)).Start();
  }

  private async void Bt_VedioPlay_Click(object sender, RoutedEventArgs e)
  {
    try
    {
      Uri uri = new Uri(this._welcome_data.VedioLink.ToString());
      await global::Windows.System.Launcher.LaunchUriAsync(uri);
    }
    catch
    {
    }
  }

  private void Bt_Prev_Click(object sender, RoutedEventArgs e)
  {
    int index = this.list_Welcome.IndexOf(this.str_Current);
    if (index <= -1)
      return;
    this.Change_Style_Page(this.list_Welcome[index - 1]);
  }

  private void Bt_Next_Click(object sender, RoutedEventArgs e)
  {
    int index = this.list_Welcome.IndexOf(this.str_Current);
    if (index == this.list_Welcome.Count - 1)
      this.Bt_Skip_Click(null, null);
    else
      this.Change_Style_Page(this.list_Welcome[index + 1]);
  }

  private void UserControl_Loaded(object sender, RoutedEventArgs e) => this.Change_Style_Page("PELRAVEL Center");

  [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
  [DebuggerNonUserCode]
  public void InitializeComponent()
  {
    if (this._contentLoaded)
      return;
    this._contentLoaded = true;
    Application.LoadComponent(this, new Uri("/DCv2;component/uc_welcomepage.xaml", UriKind.Relative));
  }

  [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [DebuggerNonUserCode]
  void IComponentConnector.Connect(int connectionId, object target)
  {
    switch (connectionId)
    {
      case 1:
        ((FrameworkElement) target).Loaded += new RoutedEventHandler(this.UserControl_Loaded);
        break;
      case 2:
        this.grid_welcome = (Grid) target;
        break;
      case 3:
        this.img_Display = (Image) target;
        break;
      case 4:
        this.stack_Title = (StackPanel) target;
        break;
      case 5:
        this.tb_Title = (TextBlock) target;
        break;
      case 6:
        this.bt_VedioPlay = (Button) target;
        this.bt_VedioPlay.Click += new RoutedEventHandler(this.Bt_VedioPlay_Click);
        break;
      case 7:
        this.br_DisplayStr = (Border) target;
        break;
      case 8:
        this.tb_DisplayStr = (TextBlock) target;
        break;
      case 9:
        this.img_Sub1 = (Image) target;
        break;
      case 10:
        this.br_SubTitle1 = (Border) target;
        break;
      case 11:
        this.tb_SubTitle1 = (TextBlock) target;
        break;
      case 12:
        this.tb_SubDescription1 = (TextBlock) target;
        break;
      case 13:
        this.img_Sub2 = (Image) target;
        break;
      case 14:
        this.tb_SubTitle2 = (TextBlock) target;
        break;
      case 15:
        this.tb_SubDescription2 = (TextBlock) target;
        break;
      case 16:
        this.img_Sub3 = (Image) target;
        break;
      case 17:
        this.tb_SubTitle3 = (TextBlock) target;
        break;
      case 18:
        this.tb_SubDescription3 = (TextBlock) target;
        break;
      case 19:
        this.gradient = (Path) target;
        break;
      case 20:
        this.monitor = (Image) target;
        break;
      case 21:
        this.bluebar1 = (Path) target;
        break;
      case 22:
        this.bluebar2 = (Path) target;
        break;
      case 23:
        this.bluebar3 = (Path) target;
        break;
      case 24:
        this.card = (Canvas) target;
        break;
      case 25:
        this.middle_red_line = (Path) target;
        break;
      case 26:
        this.blue_circle = (Canvas) target;
        break;
      case 27:
        this.blue_bar = (Path) target;
        break;
      case 28:
        this.red_3_circle = (Canvas) target;
        break;
      case 29:
        this.blueball = (Path) target;
        break;
      case 30:
        this.colorball = (Path) target;
        break;
      case 31:
        this.blueball1 = (Path) target;
        break;
      case 32:
        this.blueball3 = (Path) target;
        break;
      case 33:
        this.cross = (Path) target;
        break;
      case 34:
        this.blueball2 = (Path) target;
        break;
      case 35:
        this.lighting = (Path) target;
        break;
      case 36:
        this.diamond = (Path) target;
        break;
      case 37:
        this.stop = (Canvas) target;
        break;
      case 38:
        this.bt_Start = (Button) target;
        this.bt_Start.Click += new RoutedEventHandler(this.Bt_Start_Click);
        break;
      case 39:
        this.bt_Prev = (Button) target;
        this.bt_Prev.Click += new RoutedEventHandler(this.Bt_Prev_Click);
        break;
      case 40:
        this.bt_Next = (Button) target;
        this.bt_Next.Click += new RoutedEventHandler(this.Bt_Next_Click);
        break;
      case 41:
        this.bt_Skip = (Button) target;
        this.bt_Skip.Click += new RoutedEventHandler(this.Bt_Skip_Click);
        break;
      default:
        this._contentLoaded = true;
        break;
    }
  }
}
