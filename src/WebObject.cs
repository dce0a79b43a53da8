/*
 * Sends an empty-bodied POST to a URL and keeps three results in protected fields for derived
 * classes: the escaped URL, the decoded response text and a short failure name. WebClientRequest
 * clears all three fields, escapes the address, writes a zero-length form body, reads the whole
 * response as text and HTML-decodes it. It returns true only when the response was read; on a
 * WebException it also stores the status name in sWebException. The two static helpers convert
 * between objects and JSON text with DataContractJsonSerializer over UTF-8.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Windows.Media.TextFormatting;
using System.Windows;

namespace DCv2
{
    public class WebObject
    {
        /// <summary>
        /// Results of the last WebClientRequest call. Each call resets all three before trying, so
        /// values from an earlier call never survive a failure.
        /// </summary>
        protected string sRequestData = "";
        protected string sResponseData = "";
        protected string sWebException = "";
        /// <summary>
        /// Construct Base
        /// </summary>
        /// <param></param>
        /// <returns>WebObject Class</returns>
        public WebObject()
        {
            sRequestData = "";
            sResponseData = "";
            sWebException = "";
        }
        public bool WebClientRequest(string sConnectString) //source
        {
            sRequestData = "";
            sResponseData = "";
            sWebException = "";
            // EscapeUriString escapes characters such as spaces, so "a b" becomes "a%20b", but it
            // leaves reserved characters such as ? & / and = as they are, so a query string keeps
            // its structure.
            sRequestData = Uri.EscapeUriString(sConnectString); //this is based from sample codes.

            //Cross Platform
            try
            {
                // Create picks the request type from the URI scheme. An unknown scheme or a
                // malformed address throws here, ends in the general catch and returns false with
                // sWebException empty.
                WebRequest webRequest = WebRequest.Create(sRequestData);
                webRequest.Method = "POST";
                string strPara = "";
                byte[] paraUTF8 = System.Text.Encoding.UTF8.GetBytes(strPara);
                webRequest.ContentType = "application/x-www-form-urlencoded";
                // The body is empty, so ContentLength is 0 and only the URL carries data.
                webRequest.ContentLength = paraUTF8.Length;
                // Getting the request stream opens the connection, so connection failures surface
                // here as a WebException.
                Stream stream = webRequest.GetRequestStream();

                stream.Write(paraUTF8, 0, paraUTF8.Length);
                stream.Close();

                // HTTP error statuses throw a WebException with ProtocolError status. The response is
                // disposed when this block is left, also when reading it throws.
                using WebResponse webResponse = webRequest.GetResponse();
                stream = webResponse.GetResponseStream();
                // StreamReader decodes the response as UTF-8 unless it starts with a byte-order
                // mark for another encoding.
                StreamReader read = new StreamReader(stream);
                string temp = read.ReadToEnd();
                read.Close();
                stream.Close();
                webResponse.Close();

                // Decodes HTML entities such as &amp; once.
                sResponseData = WebUtility.HtmlDecode(temp); //this can decode the Html characters that are scaped previously.
            }
            catch (System.Net.WebException e)
            {
                // An error status's response holds the connection until it is closed.
                if (e.Response != null)
                    e.Response.Close();
                // Only HTTP error statuses carry a response; the full exception text goes to the
                // log.
                DataCenter.DynamicLoading.Print("A WebException has been caught.");
                DataCenter.DynamicLoading.Print(e.ToString());
                // Maps the status to its own name; a status not listed here leaves sWebException
                // empty.
                switch (e.Status)
                {
                    case WebExceptionStatus.CacheEntryNotFound:
                        sWebException = "CacheEntryNotFound";
                        break;
                    case WebExceptionStatus.ConnectFailure:
                        sWebException = "ConnectFailure";
                        break;
                    case WebExceptionStatus.ConnectionClosed:
                        sWebException = "ConnectionClosed";
                        break;
                    case WebExceptionStatus.KeepAliveFailure:
                        sWebException = "KeepAliveFailure";
                        break;
                    case WebExceptionStatus.MessageLengthLimitExceeded:
                        sWebException = "MessageLengthLimitExceeded";
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                        sWebException = "NameResolutionFailure";
                        break;
                    case WebExceptionStatus.Pending:
                        sWebException = "Pending";
                        break;
                    case WebExceptionStatus.PipelineFailure:
                        sWebException = "PipelineFailure";
                        break;
                    case WebExceptionStatus.ProtocolError:
                        sWebException = "ProtocolError";
                        break;
                    case WebExceptionStatus.ProxyNameResolutionFailure:
                        sWebException = "ProxyNameResolutionFailure";
                        break;
                    case WebExceptionStatus.ReceiveFailure:
                        sWebException = "ReceiveFailure";
                        break;
                    case WebExceptionStatus.RequestCanceled:
                        sWebException = "RequestCanceled";
                        break;
                    case WebExceptionStatus.RequestProhibitedByCachePolicy:
                        sWebException = "RequestProhibitedByCachePolicy";
                        break;
                    case WebExceptionStatus.RequestProhibitedByProxy:
                        sWebException = "RequestProhibitedByProxy";
                        break;
                    case WebExceptionStatus.SecureChannelFailure:
                        sWebException = "SecureChannelFailure";
                        break;
                    case WebExceptionStatus.SendFailure:
                        sWebException = "SendFailure";
                        break;
                    case WebExceptionStatus.ServerProtocolViolation:
                        sWebException = "ServerProtocolViolation";
                        break;
                    case WebExceptionStatus.Success:
                        sWebException = "Success";
                        break;
                    case WebExceptionStatus.Timeout:
                        sWebException = "Timeout";
                        break;
                    case WebExceptionStatus.TrustFailure:
                        sWebException = "TrustFailure";
                        break;
                    case WebExceptionStatus.UnknownError:
                        sWebException = "UnknownError";
                        break;
                }
                // On every failure sResponseData stays empty from the reset at the start.
                return false;
            }
            catch (Exception e)
            {
                // Failures other than WebException are only logged; sWebException stays empty, so
                // callers cannot tell them apart by that field.
                DataCenter.DynamicLoading.Print("A Exception has been caught.");
                DataCenter.DynamicLoading.Print(e.ToString());
                return false;
            }
            // Reached only when the response was read and decoded without an exception.
            return true;
        }

        //Cut line: https://docs.microsoft.com/en-us/dotnet/api/system.runtime.serialization.json.datacontractjsonserializer?view=netframework-4.0

        protected static string JsonSerializer<T>(T t)//JSON字串DataContractJsonSerializer序列化
        {
            // T must be serializable by DataContractJsonSerializer, as the [DataContract] types in
            // WebService_Struct are.
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            ser.WriteObject(ms, t);
            // ToArray copies only the bytes written, so the string holds just the JSON.
            string jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        /// <summary>
        /// ReadObject throws a SerializationException when the text is not valid JSON for T.
        /// </summary>
        protected static T JsonDeserialize<T>(string jsonString)//C#實例化JSON對象
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            // The text is turned back into UTF-8 bytes, the encoding JsonSerializer produces.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            T jsonObject = (T)ser.ReadObject(stream);
            return jsonObject;
        }


    }
}
