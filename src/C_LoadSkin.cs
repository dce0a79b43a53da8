using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Windows;

namespace DCv2
{
    /// <summary>
    /// Has no instance state; an instance is needed only to call LoadSkin_BitmapImage, which reads
    /// the shared static key list.
    /// </summary>
    class C_LoadSkin
    {
        //SkinImage
        internal static List<string> list_SkinImage_Key = get_SkinImage_Key();

        /// <summary>
        /// 取得SkinImage的List Key。
        /// 為了減少MSI Center開啟時間，將SkinImage必要的Key直接Hardcode進來，減少掃xaml解析的時間。
        /// 新功能需修改，Add Key字串到 List中。
        /// 更換佈景時會使用List Key資料取得SkinImage，以進行Replace。
        /// </summary>
        /// <returns></returns>
        public static List<string> get_SkinImage_Key()
        {
            // Each call builds a new list and keeps duplicates as written, so the loop in
            // LoadSkin_BitmapImage visits a repeated key more than once.
            List<string> list_Value = new List<string>();

            list_Value.Add("PNG_DCv2_img_bg_s_aiengine_down");
            list_Value.Add("PNG_DCv2_img_bg_2_2");
            list_Value.Add("PNG_DCv2_img_bg_2_1");
            list_Value.Add("PNG_DCv2_bg_monitor");
            list_Value.Add("PNG_DCv2_bg_nothing");
            list_Value.Add("PNG_DCv2_bg_pink");
            list_Value.Add("PNG_DCv2_img_bg_1_1");
            list_Value.Add("PNG_DCv2_bg_setting");
            list_Value.Add("PNG_DCv2_Setting_Up");
            list_Value.Add("PNG_DCv2_bg_mh_userscenario_up");
            list_Value.Add("PNG_DCv2_img_bg_s_start_down");
            list_Value.Add("PNG_DCv2_img_bg_s_start_up");
            list_Value.Add("PNG_DCv2_ic_checkbox1");
            list_Value.Add("PNG_DCv2_ic_checkbox2");
            list_Value.Add("PNG_DC_pop_btn_close_nor");
            list_Value.Add("PNG_DC_pop_btn_close_over");
            list_Value.Add("PNG_DC_pop_btn_close_pre");
            list_Value.Add("PNG_DCv2_ic_coreliquid");
            list_Value.Add("PNG_DCv2_ic_coreliquid_over");
            list_Value.Add("PNG_DCv2_ic_coreliquid_nor");
            list_Value.Add("PNG_DC_ic_dropdown_pre");
            list_Value.Add("PNG_DCv2_ic_features");
            list_Value.Add("PNG_DCv2_ic_features_over");
            list_Value.Add("PNG_DCv2_ic_features_nor");
            list_Value.Add("PNG_DCv2_ic_gmgear");
            list_Value.Add("PNG_DCv2_ic_gmgear_over");
            list_Value.Add("PNG_DCv2_ic_gmgear_nor");
            list_Value.Add("PNG_DCv2_ic_hardwaremonitoring");
            list_Value.Add("PNG_DCv2_ic_hardwaremonitoring_over");
            list_Value.Add("PNG_DCv2_ic_hardwaremonitoring_nor");
            list_Value.Add("PNG_DC_ic_setting_foc");
            list_Value.Add("PNG_DC_ic_setting_nor");
            list_Value.Add("PNG_DC_ic_setting_over");
            list_Value.Add("PNG_DCv2_ic_support");
            list_Value.Add("PNG_DCv2_ic_support_over");
            list_Value.Add("PNG_DCv2_ic_support_nor");
            list_Value.Add("PNG_DCv2_ic_switch_on");
            list_Value.Add("PNG_DC_ic_utility_foc");
            list_Value.Add("PNG_DC_ic_utility_nor");
            list_Value.Add("PNG_DC_ic_utility_over");
            list_Value.Add("PNG_contentbar_btn_on");
            list_Value.Add("PNG_DCv2_Min_Down");
            list_Value.Add("PNG_DCv2_Close_Down");
            list_Value.Add("PNG_DCv2_maximize_Down");
            list_Value.Add("PNG_DCv2_logo");

            list_Value.Add("PNG_DC_loading_logo");
            list_Value.Add("PNG_DC_img_scan");
            list_Value.Add("PNG_DCv2_Banner");
            list_Value.Add("PNG_DCv2_ic_videoplay_nor");
            list_Value.Add("PNG_DCv2_title_icon");
            list_Value.Add("PNG_DCv2_MainItem_Bottom_Image");
            list_Value.Add("PNG_DCv2_img_Welcome_up");
            list_Value.Add("PNG_DCv2_img_Welcome_down");
            list_Value.Add("PNG_DCv2_ic_member");
            list_Value.Add("PNG_DCv2_ic_member_over");
            list_Value.Add("PNG_DCv2_ic_member_nor");
            list_Value.Add("PNG_DCv2_bg_whole_page");
            list_Value.Add("PNG_DCv2_maximize_Default");
            list_Value.Add("PNG_DCv2_mlg_bg_welcome");
            list_Value.Add("PNG_DCv2_maximize_Default");
            list_Value.Add("PNG_DCv2_maximize_Over");
            list_Value.Add("PNG_DCv2_maximize_Down");
            list_Value.Add("PNG_DCv2_restore_Default");
            list_Value.Add("PNG_DCv2_restore_Over");
            list_Value.Add("PNG_DCv2_restore_Down");
            list_Value.Add("PNG_DCv2_Close_Default");
            list_Value.Add("PNG_DCv2_Close_Over");
            list_Value.Add("PNG_DCv2_Close_Down");
            list_Value.Add("PNG_DCv2_Min_Default");
            list_Value.Add("PNG_DCv2_Min_Over");
            list_Value.Add("PNG_DCv2_Min_Down");
            list_Value.Add("PNG_DCv2_mlg_bg_setting");
            list_Value.Add("PNG_DCv2_ic_member_nor_right");
            list_Value.Add("PNG_DCv2_ic_support_nor_right");
            list_Value.Add("PNG_DCv2_ic_hardwaremonitoring_nor_right");
            list_Value.Add("PNG_DCv2_ic_features_nor_right");

            // Colour variants of the whole-page background; each is swapped only if the dictionary
            // defines it as a BitmapImage.
            list_Value.Add("PNG_DCv2_bg_whole_page_Yellow");
            list_Value.Add("PNG_DCv2_bg_whole_page_Green");
            list_Value.Add("PNG_DCv2_bg_whole_page_Blue");

            list_Value.Add("PNG_DCv2_mlg_aiengine");
            return list_Value;
        }

        /// <summary>
        /// SDK換膚時，修改UI中的BitmapImage
        /// </summary>
        /// <param name="i_PlatformID">平台ID</param>
        /// <param name="_resource">UI Resource</param>
        internal void LoadSkin_BitmapImage(uint i_PlatformID, ResourceDictionary _resource)
        {
            // Reset to empty for every key before the switch, so an unmatched platform ID never
            // reuses the previous key's path.
            string s_href;
            // Any exception ends the whole loop in the empty catch and leaves the remaining keys
            // as they were. One example is an image whose UriSource is null, which throws at
            // ToString.
            try
            {
                foreach (string key in list_SkinImage_Key)
                {
                    // A missing key, or a value that is not a BitmapImage, gives null here and is
                    // passed over.
                    BitmapImage b_dc_image = _resource[key] as System.Windows.Media.Imaging.BitmapImage;
                    if (b_dc_image == null)
                    {
                        continue;
                    }

                    //跳過Button圖示
                    if (b_dc_image.UriSource.ToString().Contains("pack://application:,,,/Images"))
                    {
                        // A plain substring match on the full URI text, so any source under the
                        // application's /Images pack path keeps its built-in image.
                        continue;
                    }
                    //skip flag icon
                    if (b_dc_image.UriSource.ToString().Contains("file://"))
                    {
                        continue;
                    }

                    s_href = "";
                    // Platforms 10 to 13 and 15 use a folder named after their own ID; 14 uses
                    // folder 13 and 16 uses folder 15. For ID 12 and a relative source img/bg.png
                    // the path becomes <CommonApplicationData>\...\Skin\12\img/bg.png. Any other
                    // ID leaves the path empty.
                    switch (i_PlatformID)
                    {
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 15:
                            // The source URI's text is appended as it is. A source that is not a
                            // relative path gives a string that File.Exists rejects, and the key
                            // then becomes null.
                            s_href = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                            + @"\MSI\PELRAVEL Center\Skin\" + i_PlatformID.ToString() + @"\" + b_dc_image.UriSource.ToString();
                            break;
                        case 14:
                            s_href = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                            + @"\MSI\PELRAVEL Center\Skin\13\" + b_dc_image.UriSource.ToString();
                            break;
                        case 16:
                            s_href = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                                                + @"\MSI\PELRAVEL Center\Skin\15\" + b_dc_image.UriSource.ToString();
                            break;
                        default:
                            break;
                    }

                    BitmapImage bitmap = new BitmapImage();
                    // File.Exists returns false for the empty path of an unmatched platform, so
                    // such IDs set every eligible key to null.
                    if (File.Exists(s_href))
                    {
                        Uri dc_AbsolutePath = new Uri(s_href, UriKind.RelativeOrAbsolute);
                        bitmap.BeginInit();
                        bitmap.UriSource = dc_AbsolutePath;
                        // OnLoad decodes the whole file during EndInit and releases it, so the
                        // skin file is not held open while the image is shown.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.EndInit();

                        // Assigning through the indexer replaces the entry under the same key.
                        _resource[key] = bitmap;
                    }
                    else
                    {
                        // A missing skin file removes the image rather than keeping the built-in
                        // one. Later calls then pass over this key because it no longer holds a
                        // BitmapImage.
                        _resource[key] = null;
                    }
                }
            }
            catch
            {
            }
        }

    };
}
