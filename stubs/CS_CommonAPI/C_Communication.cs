// Stand-in for the vendor's communication API (CS_CommonAPI.Manager): the request that the
// SDK service sends to the program, and the call that hands the program's handler to the link.
using System;

namespace CS_CommonAPI.Manager
{
    public struct Struct_RequestData
    {
        public int SourceID;
        public int DestID;
        public byte[] Data;
    }

    public static class C_Communication
    {
        /// <summary>
        /// The program's handler; the link gives it each request from the service and sends its
        /// reply back.
        /// </summary>
        public static Func<Struct_RequestData, byte[]> DataResponse { get; private set; }

        public static void Register_DataResponse(Func<Struct_RequestData, byte[]> dataResponse)
        {
            DataResponse = dataResponse;
        }
    }
}
