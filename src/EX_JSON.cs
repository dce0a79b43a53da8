namespace DCv2
{
    //*********************************************
    //* EX_JSON class
    //*********************************************
    /// <summary>
    /// JSON text to struct, through WebObject's DataContractJsonSerializer.
    /// </summary>
    class EX_JSON : WebObject
    {
        internal static T JSONDeSerializer<T>(string jsonString)
        {
            return JsonDeserialize<T>(jsonString);
        }
    }
}
