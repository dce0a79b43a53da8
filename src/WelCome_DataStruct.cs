/*
 * Holds the text, images and visibility flags that a welcome screen binds to, and tells WPF
 * bindings when any of them changes. Each public property wraps one private field. Its setter
 * stores a new value only when it differs from the current one, then raises PropertyChanged with
 * the property's name, so setting an equal value causes no UI refresh. No property reads or
 * updates another, so a caller switching modes has to set every value it needs itself.
 */
using System.Windows;
using System.ComponentModel;

using System.Windows.Media;

namespace DCv2
{
    #region ** WelCome DataStruct ** 
    /// <summary>
    /// data context for Welcome 
    /// </summary>
    public class WelCome_DataStruct : INotifyPropertyChanged
    {
        /// <summary>
        /// Visibility fields default to Visible, the enum's zero value, so every bound panel shows
        /// until a caller sets Hidden or Collapsed.
        /// </summary>
        private Visibility _Vedio_Visible;
        private Visibility _Storyboard_Welcome_Visible; // unifing every mdoe's background.
        private Visibility _img_Display_Visible;

        private Visibility _Sub1_Visible;
        private Visibility _Sub2_Visible;
        private Visibility _Sub3_Visible;

        /// <summary>
        /// ImageSource and string fields start null, so bound images and texts stay blank until
        /// they are assigned.
        /// </summary>
        private ImageSource _main_image;

        private ImageSource _imageSource1;
        private ImageSource _imageSource2;
        private ImageSource _imageSource3;

        private string _Title;
        private string _Display;

        private string _SubTitle1;
        private string _SubDisplay1;

        private string _SubTitle2;
        private string _SubDisplay2;

        private string _SubTitle3;
        private string _SubDisplay3;

        private string _VedioLink;
        /// <summary>
        /// 當前模式的名字，顯示在右方的描述 box上方
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set
            {
                // String != compares contents, so assigning an equal string built elsewhere raises
                // no event, while going from null to "" counts as a change.
                if (_Title != value)
                {
                    _Title = value;
                    // The name passed must match the property name exactly, because WPF refreshes
                    // bindings by that name; a misspelled literal leaves the screen stale without
                    // any error.
                    NotifyPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// 當前 模式的 文字敘述
        /// </summary>
        public string Display
        {
            // Like Title, this stays null until first set, and setting null after a value counts
            // as a change and notifies bindings.
            get { return _Display; }
            set
            {
                if (_Display != value)
                {
                    _Display = value;
                    NotifyPropertyChanged("Display");
                }
            }
        }

        /// <summary>
        /// 活動的 描述1
        /// </summary>
        public string SubTitle1
        {
            get { return _SubTitle1; }
            set
            {
                if (_SubTitle1 != value)
                {
                    _SubTitle1 = value;
                    NotifyPropertyChanged("SubTitle1");
                }
            }
        }

        /// <summary>
        /// 活動的 描述2
        /// </summary>
        public string SubTitle2
        {
            get { return _SubTitle2; }
            set
            {
                if (_SubTitle2 != value)
                {
                    _SubTitle2 = value;
                    NotifyPropertyChanged("SubTitle2");
                }
            }
        }

        /// <summary>
        /// 活動的 描述3
        /// </summary>
        public string SubTitle3
        {
            get { return _SubTitle3; }
            set
            {
                if (_SubTitle3 != value)
                {
                    _SubTitle3 = value;
                    NotifyPropertyChanged("SubTitle3");
                }
            }
        }

        /// <summary>
        /// 活動的文字1
        /// </summary>
        public string SubDisplay1
        {
            get { return _SubDisplay1; }
            set
            {
                if (_SubDisplay1 != value)
                {
                    _SubDisplay1 = value;
                    NotifyPropertyChanged("SubDisplay1");
                }
            }
        }

        /// <summary>
        /// 活動的文字2
        /// </summary>
        public string SubDisplay2
        {
            get { return _SubDisplay2; }
            set
            {
                if (_SubDisplay2 != value)
                {
                    _SubDisplay2 = value;
                    NotifyPropertyChanged("SubDisplay2");
                }
            }
        }

        /// <summary>
        /// 活動的文字3
        /// </summary>
        public string SubDisplay3
        {
            get { return _SubDisplay3; }
            set
            {
                if (_SubDisplay3 != value)
                {
                    _SubDisplay3 = value;
                    NotifyPropertyChanged("SubDisplay3");
                }
            }
        }

        /// <summary>
        /// 當前 模式的 影片 連結
        /// </summary>
        public string VedioLink
        {
            get { return _VedioLink; }
            set
            {
                if (_VedioLink != value)
                {
                    // The link is stored as given, with no check on format or emptiness; an empty
                    // link is still a change from null and notifies.
                    _VedioLink = value;
                    NotifyPropertyChanged("VedioLink");
                }
            }
        }

        /// <summary>
        /// img顯示 = YES
        /// </summary>
        public Visibility img_Display_Visible
        {
            get { return _img_Display_Visible; }
            set
            {
                // Visibility is an enum, so this compares values; for example, setting Collapsed
                // while the flag is already Collapsed raises nothing.
                if (_img_Display_Visible != value)
                {
                    _img_Display_Visible = value;
                    NotifyPropertyChanged("img_Display_Visible");
                }
            }
        }

        /// <summary>
        /// 動畫標示welcome start (統一控制背景色彩，每個頁面改變他)
        /// </summary>
        public Visibility Storyboard_Welcome_Visible
        {
            get { return _Storyboard_Welcome_Visible; }
            set
            {
                if (_Storyboard_Welcome_Visible != value)
                {
                    _Storyboard_Welcome_Visible = value;
                    NotifyPropertyChanged("Storyboard_Welcome_Visible");
                }
            }
        }

        /// <summary>
        /// 顯示影片用
        /// </summary>
        public Visibility Vedio_Visible
        {
            get { return _Vedio_Visible; }
            set
            {
                // Vedio_Visible and img_Display_Visible are separate flags; nothing here hides one
                // when the other is shown, so a caller switching between video and image must set
                // both.
                if (_Vedio_Visible != value)
                {
                    _Vedio_Visible = value;
                    NotifyPropertyChanged("Vedio_Visible");
                }
            }
        }

        /// <summary>
        /// 控制活動第一項是否要show
        /// </summary>
        public Visibility Sub1_Visible
        {
            // The three Sub flags pair by number with SubTitleN, SubDisplayN and imageSourceN;
            // hiding a row does not clear its texts or image.
            get { return _Sub1_Visible; }
            set
            {
                if (_Sub1_Visible != value)
                {
                    _Sub1_Visible = value;
                    NotifyPropertyChanged("Sub1_Visible");
                }
            }
        }

        /// <summary>
        /// 控制活動第二項是否要show
        /// </summary>
        public Visibility Sub2_Visible
        {
            get { return _Sub2_Visible; }
            set
            {
                if (_Sub2_Visible != value)
                {
                    _Sub2_Visible = value;
                    NotifyPropertyChanged("Sub2_Visible");
                }
            }
        }

        /// <summary>
        /// 控制活動第三項是否要show
        /// </summary>
        public Visibility Sub3_Visible
        {
            get { return _Sub3_Visible; }
            set
            {
                if (_Sub3_Visible != value)
                {
                    _Sub3_Visible = value;
                    NotifyPropertyChanged("Sub3_Visible");
                }
            }
        }

        /// <summary>
        /// 當前 畫面圖片 顯示在 box上方 
        /// </summary>
        public ImageSource Main_Image
        {
            get { return _main_image; }
            set
            {
                // Assigning the same ImageSource instance again raises no event; only a different
                // instance triggers a refresh.
                if (_main_image != value)
                {
                    _main_image = value;
                    NotifyPropertyChanged("Main_Image");
                }
            }
        }

        /// <summary>
        /// 活動圖片，顯示在 box活動左方
        /// </summary>
        public ImageSource imageSource1
        {
            get
            {
                // The getter returns the stored field with no fallback, so an unset image binds as
                // null.
                return _imageSource1;
            }
            set
            {
                if (_imageSource1 != value)
                {
                    _imageSource1 = value;
                    NotifyPropertyChanged("imageSource1");
                }
            }
        }
        /// <summary>
        /// Same pattern as imageSource1, for the second and third activity rows.
        /// </summary>
        public ImageSource imageSource2
        {
            get
            {
                return _imageSource2;
            }
            set
            {
                if (_imageSource2 != value)
                {
                    _imageSource2 = value;
                    NotifyPropertyChanged("imageSource2");
                }
            }
        }
        public ImageSource imageSource3
        {
            get
            {
                return _imageSource3;
            }
            set
            {
                if (_imageSource3 != value)
                {
                    _imageSource3 = value;
                    NotifyPropertyChanged("imageSource3");
                }
            }
        }

        /// <summary>
        /// 通知文字動態更新，觸發
        /// </summary>
        /// <param name="PropertyName"></param>
        private void NotifyPropertyChanged(string PropertyName)
        {
            // The ?. guard only matters if every handler, including the initial empty one, has
            // been removed with -=; otherwise the event is never null here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// Starting with an empty lambda means the delegate is non-null from construction, so
        /// raising it before any binding subscribes does nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (d, e) => { };
    } 
    #endregion  // WelCome_DataStruct
}
