/*
 * Shows an animated progress bar during startup and hosts the prompts that can appear then: an SDK
 * update choice, removal of older center packages, and a reminder opt-out. Its handlers hand work
 * back to the main window through DataCenter, posting UI changes to the main window's dispatcher
 * and starting loading work on background threads. The size handlers hold the window at a
 * width-to-height ratio of 2.5 within the screen limits. The admin check runs net localgroup
 * through PowerShell into a file, then reads member names below the dashed separator line. Closing
 * hides the window instead of ending it, so the same instance stays usable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Timers;
using System.ComponentModel;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows.Media.Animation;
using static CS_CommonAPI.C_Register;
using static CS_CommonAPI.C_OSDLog_Control;
using System.ServiceProcess;
using System.Collections.Concurrent;

namespace DCv2
{
	public partial class W_Loading : System.Windows.Window
	{
		/// <summary>
		/// Size recorded at the end of the last SizeChanged pass; comparing against it tells which
		/// dimension the user changed. Values are truncated to int, so a width of 1002.5 is stored
		/// as 1002.
		/// </summary>
		int LastWidth = 0;
		int LastHeight = 0;
		public W_Loading()
		{
			// Named elements such as text_Version_Loading are only assigned by
			// InitializeComponent, so it must run before any of them is touched.
			this.InitializeComponent();
			var uriSource = DataCenter.Uri_AppIcon;
			this.Icon = new BitmapImage(uriSource);


			// When the resource key is missing, the 'as string' cast yields null, and
			// concatenation treats null as empty, leaving just a space and the version.
			text_Version_Loading.Text = TryFindResource("T_DC_Version") as string + " " + DataCenter.MS_Store_Version;
			// The 1500×600 design size has the same 2.5 ratio as AspectRatio, so the first
			// SizeChanged pass starts from a matching shape.
			CS_CommonAPI.C_ScreenView.TransferWindowSize(this, 1500, 600);
			this.MaxWidth = CS_CommonAPI.C_ScreenView.ActualWidth;
			this.MaxHeight = CS_CommonAPI.C_ScreenView.ActualHeight;

			CS_CommonAPI.C_ScreenView.TransferWindowPostion(this, 0, 0);

			// Caps the storyboard at 20 frames per second to limit rendering work for a purely
			// decorative bar.
			Timeline.SetDesiredFrameRate(Storyboard_Loading, 20);
			// Grows the bar's Width from 0 to 825 over 1.5 s. With RepeatBehavior.Forever it snaps
			// back to 0 and restarts each cycle, so the bar loops rather than showing real
			// progress.
			DoubleAnimation Loading = new DoubleAnimation(0, 825, new Duration(TimeSpan.FromMilliseconds(1500)));
			Storyboard.SetTarget(Loading, Rectangle_DC_ProgressBar);
			Storyboard.SetTargetProperty(Loading, new PropertyPath("(Width)"));

			Storyboard_Loading.Children.Add(Loading);
			Storyboard_Loading.RepeatBehavior = RepeatBehavior.Forever;
			Storyboard_Loading.Begin();

			// The '%s' placeholder in the removal prompt is replaced with the localized Yes text.
			// If T_DC_Remove_DC_CC is not found, TryFindResource returns null and Replace throws,
			// so the constructor depends on that resource existing.
			string tmp_DC_Remove_DC_CC_Text = TryFindResource("T_DC_Remove_DC_CC") as string;
			tmp_DC_Remove_DC_CC_Text = tmp_DC_Remove_DC_CC_Text.Replace("%s", TryFindResource("T_DC_Yes") as string);
			tb_Remove_DC_CC.Text = tmp_DC_Remove_DC_CC_Text.ToString();

		}
		/// <summary>
		/// Field initializers run before the constructor body, so this storyboard already exists
		/// when the constructor configures and starts it.
		/// </summary>
		Storyboard Storyboard_Loading = new System.Windows.Media.Animation.Storyboard();
		/// <summary>
		/// Width divided by height: a height of 400 gives a width of 1000, and a width of 1000
		/// gives a height of 400.
		/// </summary>
		float AspectRatio = 2.5f;

		private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
		{
			// DragMove only works while the left button is held down, so this handler must stay
			// wired to a mouse-down event.
			this.DragMove();
		}

		private void Button_Notify_Close_Click(object sender, RoutedEventArgs e)
		{
			// The tray icon is disposed first because nothing after Kill gets a chance to run.
			if (DataCenter.notifyIcon != null)
				DataCenter.notifyIcon.Dispose();
			DataCenter.DynamicLoading.Print(DataCenter.ProjectName + " Close.");
			// Kill ends the process immediately, so no Closing handlers or finally blocks run
			// after it.
			Process.GetCurrentProcess().Kill();
			System.Environment.Exit(0);
		}


		/// <summary>
		/// Height wins when both dimensions changed: width follows height. Example: Height 600→400
		/// with MaxHeight 800 gives Width = 400 × 2.5 = 1000. The values stored at the end let the
		/// next SizeChanged, raised by these assignments, find nothing changed, which ends the
		/// cycle.
		/// </summary>
		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// 高度改變，依比例改寬度
			if (this.Height != LastHeight && this.Height <= this.MaxHeight)
			{
				this.Width = this.Height * AspectRatio;
			}

			// 寬度改變，依比例改高度
			else if (this.Width != LastWidth && this.Width <= this.MaxWidth)
			{
				this.Height = this.Width / AspectRatio;
			}
			// Clamping happens after the ratio step and does not redo it. Example: a width of 2000
			// with MaxWidth 1920 skips the width branch, so Height stays as it was and Width is
			// cut to 1920.
			if (this.Height >= this.MaxHeight)
			{
				this.Height = this.MaxHeight;
			}
			if (this.Width >= this.MaxWidth)
			{
				this.Width = this.MaxWidth;
			}
			// Stores the requested sizes, not ActualWidth or ActualHeight, because the comparisons
			// above use the same properties.
			LastWidth = (int)this.Width;
			LastHeight = (int)this.Height;
		}
		public const int WM_EXITSIZEMOVE = 0x0232;
		/// <summary>
		/// Applies the same ratio and clamp rules when a mouse button is released. LastWidth and
		/// LastHeight are not updated here, so the next SizeChanged still compares against the
		/// values from the previous SizeChanged.
		/// </summary>
		private void Window_MouseUp(object sender, MouseButtonEventArgs e)
		{
			// 高度改變，依比例改寬度
			if (this.Height != LastHeight && this.Height <= this.MaxHeight)
			{
				this.Width = this.Height * AspectRatio;
			}
			// 寬度改變，依比例改高度
			else if (this.Width != LastWidth && this.Width <= this.MaxWidth)
			{
				this.Height = this.Width / AspectRatio;
			}
			if (this.Height >= this.MaxHeight)
			{
				this.Height = this.MaxHeight;
			}
			if (this.Width >= this.MaxWidth)
			{
				this.Width = this.MaxWidth;
			}
		}

		/// <summary>
		/// Returns true when the current Windows user appears in the built-in Administrators group
		/// as listed by net localgroup. Failures inside the PowerShell call are only logged. The
		/// file from an earlier run is deleted first, so a failed query reads no file or an empty one.
		/// </summary>
		public bool Check_UserAccount_IsAdmin_V3()
		{
			List<string> admin_name = new List<string>();
			// Resolves the group from its well-known SID instead of a fixed name, so it matches
			// Windows installs where the group has a localized name.
			var administratorsGroup = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
			var account = administratorsGroup.Translate(typeof(NTAccount)).ToString();
			// Translate gives 'BUILTIN\Administrators', and the text after the backslash is
			// 'Administrators'. If there is no backslash, IndexOf returns -1, +1 gives 0, and the
			// whole string is kept.
			account = account.Substring(account.IndexOf("\\") + 1);
			DataCenter.DynamicLoading.Print("BuiltinAdministratorsSid = " + account);
			// Single quotes with embedded quotes doubled form a PowerShell literal string, so a
			// group name containing spaces or an apostrophe reaches net as one argument.
			string quotedAccount = "'" + account.Replace("'", "''") + "'";

			try
			{
				// File.Delete does not throw when the file is absent, so a first run proceeds
				// normally.
				File.Delete(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.dat"));
				//利用管理者權限取得所有 Administratros管理者名稱
				using (System.Management.Automation.PowerShell PowerShellInstance = System.Management.Automation.PowerShell.Create())
				{
					DataCenter.DynamicLoading.Print("net localgroup " + quotedAccount + " > \"" + System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.dat") + "\"");
					// The '>' redirection is done by PowerShell itself, so the output file is
					// created only if the script runs.
					PowerShellInstance.AddScript("net localgroup " + quotedAccount + " > \"" + System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.dat") + "\"");
					// Invoke execution on the pipeline (collecting output)
					PowerShellInstance.Invoke();

					// Errors from the script land in the Error stream rather than throwing, so
					// they are checked here in addition to the catch below.
					var errors = PowerShellInstance.Streams.Error;
					if (errors != null && errors.Count > 0)
					{
						foreach (var error in errors)
						{
							DataCenter.DynamicLoading.Print("error in powershell: " + error);
						}
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter.DynamicLoading.Print("error in powershell: " + ex);
			}

			string FilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.dat");
			string line = "";
			bool StartAdmin = false;
			// A missing file reads as empty, so no member is found.
			using (StreamReader sr = File.Exists(FilePath) ? new StreamReader(FilePath, Encoding.UTF8) : new StreamReader(Stream.Null))
			{
				// Lines before the dashed separator are header text and are skipped. Each
				// non-empty line after it is taken as a member name. The separator itself is not
				// added, because StartAdmin is set only after the add check.
				while ((line = sr.ReadLine()) != null)
				{
					if (line != "")
					{
						if (StartAdmin)
						{
							admin_name.Add(line);
						}
						if (line.Contains("------------------"))
						{
							StartAdmin = true;
						}
					}
				}
			}
			//Check User Account
			bool CheckAccountFlag = false;
			var currentUser = WindowsIdentity.GetCurrent();
			string user_Name = currentUser.Name.ToString();
			DataCenter.DynamicLoading.Print("currentUser.Name = " + user_Name);
			try
			{
				DataCenter.DynamicLoading.Print("admin_name.count=" + admin_name.Count);
				// The bound stops one short of the list's end, so the final collected line is
				// never compared.
				for (int i = 0; i < admin_name.Count - 1; i++)
				{
					DataCenter.DynamicLoading.Print("admin_name[i]=" + admin_name[i]);

					// Local members are listed by bare name, so they are matched against the part
					// after the backslash ('PC01\alice' → 'alice'). Entries that contain a
					// backslash are matched against the full name. Both comparisons are
					// case-sensitive.
					if (!admin_name[i].Contains("\\"))
					{
						try
						{
							string[] userstr;
							// If the user name has no backslash, userstr[1] throws
							// IndexOutOfRangeException. The empty catch swallows it, and that
							// entry simply counts as no match.
							userstr = user_Name.Split('\\');
							if (userstr[1] == admin_name[i])
							{
								CheckAccountFlag = true;
								DataCenter.DynamicLoading.Print("currentUser is Administrator");
							}
						}
						catch
						{

						}
					}
					else
					{
						if (user_Name == admin_name[i])
						{
							CheckAccountFlag = true;
							DataCenter.DynamicLoading.Print("Domain currentUser is Administrator");
						}
					}
				}
			}
			catch
			{ }
			return CheckAccountFlag;
		}
		/// <summary>
		/// Persists the checkbox state to the user config right away. If the write fails, only the
		/// log records it; the in-memory flag has already changed and stays changed.
		/// </summary>
		private void Chk_NotNofify_Click(object sender, RoutedEventArgs e)
		{
			if ((sender as CheckBox).IsChecked == true)
			{
				DataCenter.ucs.bNever_Remind_SDK = true;
				try
				{
					DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);
				}
				catch (Exception ex)
				{
					DataCenter.DynamicLoading.Print("NotNofify_Click ex.StackTrace = " + ex.StackTrace.ToString());
				}
			}
			else
			{
				DataCenter.ucs.bNever_Remind_SDK = false;
				try
				{
					DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);
				}
				catch (Exception ex)
				{
					DataCenter.DynamicLoading.Print("NotNofify_Click ex.Message = " + ex.Message.ToString());
				}
			}
		}
		/// <summary>
		/// Control leaves the window in two steps: UI changes are queued on the main window's
		/// dispatcher, and loading continues on a new thread so this click returns at once. The
		/// wait cursor stays until other code clears OverrideCursor.
		/// </summary>
		private void Btn_Skip_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.DynamicLoading.Print("Skip SDK update, continue with installed SDK.");
			DataCenter.bShow_Update_SDK = false;
			DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
			{
				DataCenter._w_loading.tb_DC_Pop_Message.Text = (TryFindResource("T_DC_WaitLoading") as string);
				DataCenter._MainWindow.Change_Loading_window(true, 0);
				DataCenter._MainWindow.Canvas_SDK_Update.Visibility = Visibility.Collapsed;
			}));
			System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
			Thread threadSDKNotify = new System.Threading.Thread(DataCenter._MainWindow.Communication_To_SDK_than_Loading_UI);
			threadSDKNotify.Start();
		}
		/// <summary>
		/// Beyond swapping panels, nothing happens unless the central server process is running. A
		/// non-admin user gets a reinstall through Run_CMDTool_SDK_Install. An admin on a local
		/// account has an install command sent through C_Client.SendData. A domain account either
		/// reinstalls on a worker thread or sends the same command, depending on the registry
		/// version.
		/// </summary>
		public void Btn_Update_Click(object sender, RoutedEventArgs e)
		{
			DataCenter.bShow_Update_SDK = false;
			cv_loading.Visibility = Visibility.Visible;
			cv_update.Visibility = Visibility.Collapsed;

			Byte[] cmd_v1 = null;
			if (Process.GetProcessesByName("PELRAVEL.CentralServer").Length != 0)
			{
				// The version of the packaged installer is read up front, because it goes into the
				// setup log file name built below.
				FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe");
				string installed_pelravel_central_ver = myFileVersionInfo.FileVersion;
				if (!DataCenter.CurUserIsAdmin)
				{
					DataCenter.DynamicLoading.Print("User account SDK update: run SDK reinstall flow.");
					var installResult = DataCenter._MainWindow.Run_CMDTool_SDK_Install(false, false);
					if (installResult != SDKInstallResult.Success)
						return;

					DataCenter.ucs.SDK_Retry_Count = 0;
					DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);

					DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
					{
						DataCenter._w_loading.tb_DC_Pop_Message.Text = (TryFindResource("T_DC_WaitInstall") as string);
						DataCenter._MainWindow.Txt_Notify.Text = "Wait for PELRAVEL Center installing";
						DataCenter._MainWindow.Canvas_GDPR.Visibility = Visibility.Collapsed;
						DataCenter._MainWindow.Canvas_Notify.Visibility = Visibility.Visible;
						DataCenter._MainWindow.Change_Loading_window(true, 0);
					}));
					DataCenter._MainWindow.Continue_Loading_After_SDK_Install();
				}
				else if (System.Environment.MachineName.Equals(System.Environment.UserDomainName, StringComparison.OrdinalIgnoreCase))//Local Account
				{
					if (DataCenter.CurUserIsAdmin)
					{
						// Builds a /log switch naming a file after the trimmed installer version
						// and a yyyyMMddHHmmss timestamp, so each run writes its own log file.
						string tmp_log_path = string.Format(" /log=\"{0}\\PELRAVEL\\PELRAVEL Center\\Log\\Setup\\SDK_{1}_{2}.txt\"", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), installed_pelravel_central_ver.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"));
						// If the setup log folder does not exist, the switch is dropped rather
						// than pointing the installer at a missing folder.
						if (!Directory.Exists(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Log\\Setup\\", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86))))
						{
							tmp_log_path = "";
						}

						// Installer switches depend on platform type, the platform flag, NB
						// feature support and UI_Style; style 3 adds /BC. The installer path and
						// its switches are joined by a comma into one string.
						if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.TGL) && DataCenter.IsPELRAVEL)
						{
							if (DataCenter._NB_Features.IsSupport())
							{
								if (DataCenter.ucs.UI_Style == 3)
									cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB /BC /verysilent /norestart" + tmp_log_path);
								else
									cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB /verysilent /norestart" + tmp_log_path);
							}
							else
							{
								cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB_coexist_Update /verysilent /norestart" + tmp_log_path);
							}
						}
						else if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.TGL) && !DataCenter.IsPELRAVEL)
						{
							cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB_coexist /verysilent /norestart" + tmp_log_path);
						}
						else
						{
							if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Intel_gaming) || (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.VS))
								cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/SPB /verysilent /norestart" + tmp_log_path);
							else
								cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/verysilent /norestart" + tmp_log_path);
						}
						DataCenter.DynamicLoading.Print("Update Package CMD =" + System.Text.Encoding.UTF8.GetString(cmd_v1));

						// The message is a fixed 8-byte header followed by the UTF-8 command
						// string. Resize keeps the header, and Copy writes the string starting at
						// offset 8.
						byte[] CMD_AutoUpdateSDK = new byte[] { 0x05, 0x03, 0x01, 0x08,
										0xff, 0xff, 0xff, 0xfc };
						Array.Resize(ref CMD_AutoUpdateSDK, CMD_AutoUpdateSDK.Length + cmd_v1.Length);
						Array.Copy(cmd_v1, 0, CMD_AutoUpdateSDK, 8, cmd_v1.Length);
						byte[] reply = null;
						// SendData runs on a pool thread, but Wait blocks the calling UI thread
						// until the reply arrives.
						Task TK = Task.Factory.StartNew(() => reply = CS_CommonAPI.C_Client.SendData(9999, CMD_AutoUpdateSDK));
						TK.Wait();

						//PELRAVEL Center SDK.exe自動更新
						FileVersionInfo myFileVersionInfo3 = FileVersionInfo.GetVersionInfo(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe");
						string installed_pelravel_central_ver1 = myFileVersionInfo3.FileVersion;
						DataCenter.DynamicLoading.Print("Update PELRAVEL Center SDK.exe version=" + installed_pelravel_central_ver1);

						// A single byte of 1 means accepted. A single byte of 2 or 3 means
						// rejected, which shows the incomplete screen and stops. Anything else
						// (null, longer or another value) is logged as hex such as '01-02', and
						// loading still goes on to wait for the result.
						bool SDK_Update_Result = reply != null && reply.Length == 1 && reply[0] == 1;
						if (SDK_Update_Result)
						{
							DataCenter.DynamicLoading.Print("SDK update request accepted.");
						}
						else
						{
							if (reply != null && reply.Length == 1 && (reply[0] == 2 || reply[0] == 3))
							{
								DataCenter.DynamicLoading.Print("Update SDK failed. Return Value = " + reply[0]);
								DataCenter._MainWindow.Show_SDK_Install_Incomplete("SDK update request was rejected");
								return;
							}
							string replyString = reply != null && reply.Length > 0 ? BitConverter.ToString(reply) : "empty";
							DataCenter.DynamicLoading.Print("SDK update response is inconclusive. Return Value = " + replyString + "; wait for installation result.");
						}

						DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
						{
							DataCenter._w_loading.tb_DC_Pop_Message.Text = (TryFindResource("T_DC_WaitUpdate") as string);
						}));
						System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
						DataCenter._MainWindow.Continue_Loading_After_SDK_AutoUpdate(installed_pelravel_central_ver1);
					}
					else
					{
						var installResult = DataCenter._MainWindow.Run_CMDTool_SDK_Install(false, false);
						if (installResult != SDKInstallResult.Success)
							return;

						// The two-second pause before the checks below gives the installer time to
						// finish writing its files.
						Thread.Sleep(2000);
						DataCenter.ucs.SDK_Retry_Count = 0;
						DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);

						string sdkInstallPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\";
						// Both uninstaller files must exist before the install is treated as
						// complete; if either is missing, the incomplete screen is shown instead
						// of continuing.
						if (!File.Exists(sdkInstallPath + "unins000.exe") || !File.Exists(sdkInstallPath + "unins000.msg"))
						{
							DataCenter._MainWindow.Show_SDK_Install_Incomplete("SDK uninstall files are missing");
							return;
						}

						DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
						{
							DataCenter._w_loading.tb_DC_Pop_Message.Text = (TryFindResource("T_DC_WaitInstall") as string);
							DataCenter._MainWindow.Txt_Notify.Text = "Wait for PELRAVEL Center installing";
							DataCenter._MainWindow.Canvas_GDPR.Visibility = Visibility.Collapsed;
							DataCenter._MainWindow.Canvas_Notify.Visibility = Visibility.Visible;
							DataCenter._MainWindow.Change_Loading_window(true, 0);
						}));
						DataCenter._MainWindow.Continue_Loading_After_SDK_Install();
					}
				}
				else //Domain Account
				{
					//用上版本SDK安裝過Task_ClassicSQL_v319 Domain Account UAC異常問題 ，再自動安裝有問題
					//使用者重新安裝，確保不會因為SDK Installed 2024.0318.01版 在對外版本 2024.0514.01無法安裝正常執行
					Version SDK_ver = new Version(CS_CommonAPI.C_Registry.GetKeyValue("Component\\SDK", "Version"));
					if ((SDK_ver >= Version.Parse("3.2024.0202.01")) && (SDK_ver <= Version.Parse("3.2024.0318.01")))
					{
						DataCenter.DynamicLoading.Print("Domain Account, use UAC to re-install SDK , SDK Version = " + SDK_ver.ToString());
						// The reinstall and its follow-up run on a separate thread, so this
						// handler returns while the install proceeds.
						Thread thread = new Thread(DomainUser_Reinstall_SDK);
						thread.Start();
					}
					else
					{
						// Builds the same log switch and the same installer switches as the
						// local-account branch; any change to one branch needs the same change in
						// the other.
						string tmp_log_path = string.Format(" /log=\"{0}\\PELRAVEL\\PELRAVEL Center\\Log\\Setup\\SDK_{1}_{2}.txt\"", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), installed_pelravel_central_ver.Trim(), DateTime.Now.ToString("yyyyMMddHHmmss"));

						if (!Directory.Exists(string.Format("{0}\\PELRAVEL\\PELRAVEL Center\\Log\\Setup\\", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86))))
						{
							tmp_log_path = "";
						}

						if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.TGL) && DataCenter.IsPELRAVEL)
						{
							if (DataCenter._NB_Features.IsSupport())
							{
								if (DataCenter.ucs.UI_Style == 3)
									cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB /BC /verysilent /norestart" + tmp_log_path);
								else
									cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB /verysilent /norestart" + tmp_log_path);
							}
							else
							{
								cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB_coexist_Update /verysilent /norestart" + tmp_log_path);
							}
						}
						else if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.TGL) && !DataCenter.IsPELRAVEL)
						{
							cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/NB_coexist /verysilent /norestart" + tmp_log_path);
						}
						else
						{
							if ((DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.Intel_gaming) || (DataCenter.PlatformInfo.PlatformType == CS_CommonAPI.Enum_Platform.VS))
								cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/SPB /verysilent /norestart" + tmp_log_path);
							else
								cmd_v1 = System.Text.Encoding.UTF8.GetBytes(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe" + ",/verysilent /norestart" + tmp_log_path);
						}
						DataCenter.DynamicLoading.Print("Update Package CMD =" + System.Text.Encoding.UTF8.GetString(cmd_v1));

						byte[] CMD_AutoUpdateSDK = new byte[] { 0x05, 0x03, 0x01, 0x08,
										0xff, 0xff, 0xff, 0xfc };
						Array.Resize(ref CMD_AutoUpdateSDK, CMD_AutoUpdateSDK.Length + cmd_v1.Length);
						Array.Copy(cmd_v1, 0, CMD_AutoUpdateSDK, 8, cmd_v1.Length);
						byte[] reply = null;
						Task TK = Task.Factory.StartNew(() => reply = CS_CommonAPI.C_Client.SendData(9999, CMD_AutoUpdateSDK));
						TK.Wait();

						//PELRAVEL Center SDK.exe自動更新
						FileVersionInfo myFileVersionInfo3 = FileVersionInfo.GetVersionInfo(DataCenter.CurrentWorkPath + @"Package\PELRAVEL Center SDK.exe");
						string installed_pelravel_central_ver1 = myFileVersionInfo3.FileVersion;
						DataCenter.DynamicLoading.Print("Update PELRAVEL Center SDK.exe version=" + installed_pelravel_central_ver1);

						bool SDK_Update_Result = reply != null && reply.Length == 1 && reply[0] == 1;
						if (SDK_Update_Result)
						{
							DataCenter.DynamicLoading.Print("SDK update request accepted.");
						}
						else
						{
							if (reply != null && reply.Length == 1 && (reply[0] == 2 || reply[0] == 3))
							{
								DataCenter.DynamicLoading.Print("Update SDK failed. Return Value = " + reply[0]);
								DataCenter._MainWindow.Show_SDK_Install_Incomplete("SDK update request was rejected");
								return;
							}
							string replyString = reply != null && reply.Length > 0 ? BitConverter.ToString(reply) : "empty";
							DataCenter.DynamicLoading.Print("SDK update response is inconclusive. Return Value = " + replyString + "; wait for installation result.");
						}

						DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
						{
							DataCenter._w_loading.tb_DC_Pop_Message.Text = (TryFindResource("T_DC_WaitUpdate") as string);
						}));
						System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
						DataCenter._MainWindow.Continue_Loading_After_SDK_AutoUpdate(installed_pelravel_central_ver1);
					}
				}
			}
		}

		/// <summary>
		/// Runs on a worker thread, so every UI change goes through the main window's dispatcher.
		/// After a successful install it waits two seconds and then looks for the server process.
		/// If the process is missing, it shows loading state 3 and clears the server status.
		/// Otherwise it continues loading directly on this thread.
		/// </summary>
		private void DomainUser_Reinstall_SDK()
		{
			var installResult = DataCenter._MainWindow.Run_CMDTool_SDK_Install(false, false);
			if (installResult != SDKInstallResult.Success)
				return;

			Thread.Sleep(2000);
			DataCenter.ucs.SDK_Retry_Count = 0;
			DataCenter.ucf.Write_File(DataCenter.ucs, DataCenter._User_Config_path);
			if (Process.GetProcessesByName("PELRAVEL.CentralServer").Length == 0)
			{
				DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
				{
					DataCenter._MainWindow.Change_Loading_window(true, 3);
					this.Opacity = 1;
				}));
				DataCenter.PELRAVEL_Central_Server_Status = false;
				DataCenter.DynamicLoading.Print("Domain Account, re-install SDK Failed.");
			}
			else
			{
				DataCenter._MainWindow.Grid_Notify.Dispatcher.BeginInvoke(new Action(() =>
				{
					DataCenter._w_loading.tb_DC_Pop_Message.Text = (TryFindResource("T_DC_WaitInstall") as string);
					DataCenter._MainWindow.Txt_Notify.Text = "Wait for PELRAVEL Center installing";
					DataCenter._MainWindow.Canvas_GDPR.Visibility = Visibility.Collapsed;
					DataCenter._MainWindow.Canvas_Notify.Visibility = Visibility.Visible;
					DataCenter._MainWindow.Change_Loading_window(true, 0);
					System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
				}));
				DataCenter._MainWindow.Communication_To_SDK_than_Loading_UI();
			}
		}

		/// <summary>
		/// As an async void handler, exceptions thrown after the first await go to the dispatcher
		/// rather than to any caller. The button is disabled at the start, so a second click cannot
		/// start a second removal.
		/// </summary>
		private async void Btn_Remove_OlderCenter_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
			DataCenter._w_loading.cv_update.Visibility = Visibility.Collapsed;
			DataCenter._w_loading.cv_loading.Visibility = Visibility.Visible;
			DataCenter._w_loading.cv_notify_Remove_DC_CC_BC.Visibility = Visibility.Collapsed;
			DataCenter.bShow_DC_CC_BC_Install = false;
			(sender as Button).IsEnabled = false;

			Task TK_DC, TK_CC, TK_BC;
			//kill own dragoncenter processes
			try
			{
				// Other instances are found by process name. Only those whose executable path
				// differs from this one are killed, so copies run from the same path survive.
				// Reading MainModule can throw for some processes, and the empty catch then
				// abandons the rest of the loop.
				Process thisProgram = Process.GetCurrentProcess();
				Process[] processesByName = Process.GetProcessesByName("DCv2");
				if (processesByName != null)
				{
					if (processesByName.Length != 0)
					{
						string filepath = processesByName[0].MainModule.FileName;
						for (int i = 0; i < processesByName.Length; i++)
						{
							if (processesByName[i].MainModule.FileName != thisProgram.MainModule.FileName)
							{
								processesByName[i].Kill();
							}
							// Pauses 50 ms after each process, and this runs on the UI thread.
							System.Threading.Thread.Sleep(50);
						}
					}
				}
			}
			catch
			{
			}

			// The three removals run one at a time, each awaited so the window stays responsive. The
			// installed flag is cleared once Invoke returns, even when errors were logged.
			TK_DC = Task.Factory.StartNew(() =>
			{
				// Removes every installed app package matching the wildcard name, but only while
				// the matching bInstalled flag is set.
				if (DataCenter.bInstalled_DC)
				{
					using (System.Management.Automation.PowerShell PowerShellInstance = System.Management.Automation.PowerShell.Create())
					{
						PowerShellInstance.AddScript("get-appxpackage *9426SYVANOINTERNATION.DragonCenter* | Remove-appxpackage  -verbose");
						PowerShellInstance.Invoke();
						DataCenter.DynamicLoading.Print("Remove DragonCenter");
						DataCenter.bInstalled_DC = false;
						var errors = PowerShellInstance.Streams.Error;
						if (errors != null && errors.Count > 0)
						{
							foreach (var error in errors)
							{
								DataCenter.DynamicLoading.Print("Remove Dragon Center error: " + error);
							}
						}
					}
				}
			});
			// Awaiting each task before starting the next keeps the three removals from
			// overlapping, with a 100 ms gap between them.
			await TK_DC;
			await Task.Delay(100);
			TK_CC = Task.Factory.StartNew(() =>
			{
				if (DataCenter.bInstalled_CC)
				{
					using (System.Management.Automation.PowerShell PowerShellInstance = System.Management.Automation.PowerShell.Create())
					{
						PowerShellInstance.AddScript("get-appxpackage *9426SYVANOINTERNATION.CreatorCenter* | Remove-appxpackage -verbose");
						PowerShellInstance.Invoke();
						DataCenter.DynamicLoading.Print("Remove Creator Center ");
						DataCenter.bInstalled_CC = false;
						var errors = PowerShellInstance.Streams.Error;
						if (errors != null && errors.Count > 0)
						{
							foreach (var error in errors)
							{
								DataCenter.DynamicLoading.Print("Remove Creator Center error: " + error);
							}
						}
					}
				}
			});
			// The second removal starts only after the first has finished and the 100 ms gap has
			// passed.
			await TK_CC;
			await Task.Delay(100);
			TK_BC = Task.Factory.StartNew(() =>
			{
				if (DataCenter.bInstalled_BC)
				{
					using (System.Management.Automation.PowerShell PowerShellInstance = System.Management.Automation.PowerShell.Create())
					{
						PowerShellInstance.AddScript("get-appxpackage *9426SYVANOINTERNATION.BusinessCenter* | Remove-appxpackage -verbose");
						PowerShellInstance.Invoke();
						DataCenter.DynamicLoading.Print("Remove BusinessCenter ");
						DataCenter.bInstalled_BC = false;
						var errors = PowerShellInstance.Streams.Error;
						if (errors != null && errors.Count > 0)
						{
							foreach (var error in errors)
							{
								DataCenter.DynamicLoading.Print("Remove Business Center error: " + error);
							}
						}
					}
				}
			});
			// The last removal is awaited before the panels are reset and preloading starts.
			await TK_BC;
			await Task.Delay(100);

			// After the awaits, execution is back on the UI thread, so the panels can be set
			// directly. Preloading then runs on a new thread that is stored on the main window.
			DataCenter._w_loading.cv_update.Visibility = Visibility.Collapsed;
			DataCenter._w_loading.cv_loading.Visibility = Visibility.Visible;
			DataCenter._w_loading.cv_notify_Remove_DC_CC_BC.Visibility = Visibility.Collapsed;
			DataCenter._MainWindow.Thread_PreLoading = new Thread(() => DataCenter._MainWindow.PreLoading(true));
			DataCenter._MainWindow.Thread_PreLoading.Start();
		}
		/// <summary>
		/// Cancelling the close keeps the window object alive so it can be shown again. The
		/// animation is stopped so a hidden window does no rendering work.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.Storyboard_Loading.Stop();
			this.Hide();
			e.Cancel = true;
		}
	}
}
