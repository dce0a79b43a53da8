namespace DCv2
{
    //*********************************************
    //* EX_Support class
    //*********************************************
    /// <summary>
    /// Tells which components the platform supports, from the SDK's package list.
    /// </summary>
    class EX_Support
    {
        private Struct_PlatformInfo platformInfo;

        internal EX_Support(Struct_PlatformInfo PlatformInfo)
        {
            platformInfo = PlatformInfo;
        }

        /// <summary>
        /// IsSupport of the component's DefinePackage entry; false where there is none.
        /// </summary>
        internal bool ParseIsSupport(string component)
        {
            if (platformInfo == null || platformInfo.PackageData == null || platformInfo.PackageData.DefinePackage == null)
                return false;
            PackageDetailV1 package = platformInfo.PackageData.DefinePackage.Find(x => x.Component == component);
            return package != null && package.IsSupport;
        }
    }
}
