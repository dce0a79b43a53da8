/*
 * Data contracts for a package-detection reply: PackageDataV1 carries update details and a list of
 * PackageDetailV1 entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DCv2
{
    #region Detect Package version
    /// <summary>
    /// Only members marked DataMember are read or written, and Name fixes the JSON key.
    /// </summary>
    [DataContract]
    public class PackageDetailV1
    {
        [DataMember(Name = "Component")]
        public string Component { get; set; }
        [DataMember(Name = "DisplayStr")]
        public string DisplayStr { get; set; }
        [DataMember(Name = "IsSupport")]
        public bool IsSupport { get; set; }
        [DataMember(Name = "InstructionURL")]
        public string InstructionURL { get; set; }
    }
    [DataContract]
    public class PackageDataV1
    {
        [DataMember(Name = "UpdateDate")]
        public string UpdateDate { get; set; }
        [DataMember(Name = "UpdateStatus")]
        public int UpdateStatus { get; set; }
        [DataMember(Name = "Mode")]
        public string Mode { get; set; }
        /// <summary>
        /// A reply without this key leaves the list null.
        /// </summary>
        [DataMember(Name = "DefinePackage")]
        public List<PackageDetailV1> DefinePackage { get; set; }
        
    }

    #endregion
}
