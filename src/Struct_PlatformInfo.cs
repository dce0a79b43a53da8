using System.Collections.Generic;
using System.Runtime.Serialization;
using CS_CommonAPI;

namespace DCv2
{
    #region Platform info from SDK
    /// <summary>
    /// The SDK's reply to CMD_PlatformInfo, handed on to every plugin.
    /// </summary>
    [DataContract]
    public class Struct_PlatformInfo
    {
        [DataMember(Name = "CurUserIsAdmin")]
        public bool CurUserIsAdmin { get; set; }
        [DataMember(Name = "HIDInfo_Ext")]
        public List<Struct_Ext_HIDInfo_V1> HIDInfo_Ext { get; set; }
        [DataMember(Name = "UI_Platform")]
        public uint UI_Platform { get; set; }
        [DataMember(Name = "DisplayLCID")]
        public uint DisplayLCID { get; set; }
        [DataMember(Name = "Degree_Temperature")]
        public int Degree_Temperature { get; set; }
        [DataMember(Name = "PackageData")]
        public PackageDataV1 PackageData { get; set; }
        [DataMember(Name = "PlatformType")]
        public Enum_Platform PlatformType { get; set; }
    }

    /// <summary>
    /// One HID device the SDK reports; the plugins read it, DCv2 only hands the list on.
    /// </summary>
    [DataContract]
    public class Struct_Ext_HIDInfo_V1
    {
    }
    #endregion
}
