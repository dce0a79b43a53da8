/*
 * Three install outcomes with implicit values: Success is 0, UACCancelled is 1 and Failed is 2.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Media.Animation;
using System.Xml.Serialization;

namespace DCv2
{
    //*********************************************
    //* Enum SDKInstallResult
    //*********************************************
    public enum SDKInstallResult
    {
        Success,
        UACCancelled,
        Failed
    }
}
