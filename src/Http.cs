/*
 * Wraps HttpWebRequest for simple blocking calls. Request builds a request with a method and
 * custom headers, and GetResponse sends it, waits for the whole body and returns it as a string.
 * Any exception is turned into an empty string, after logging for some failures.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System;

public class Http
{
    public static HttpWebRequest Request(string method, Uri uri, Dictionary<string, string> header)
    {
        var req = (HttpWebRequest)WebRequest.Create(uri);
        req.Method = method;
        // Each pair goes through Headers.Add, so a null dictionary throws here, and a restricted
        // header name throws ArgumentException instead of being set.
        foreach (KeyValuePair<string, string> kv in header)
        {
            req.Headers.Add(kv.Key, kv.Value);
        }
        return req;
    }


    public static string GetResponse(HttpWebRequest req)
    {
        try
        {
            var res = req.GetResponse();
            var resStream = res.GetResponseStream();
            var reader = new StreamReader(resStream);
            var contents = reader.ReadToEnd();
            reader.Close();
            resStream.Close();
            res.Close();
            return contents;
        }
        catch (Exception ex)
        {
            var webEx = ex as WebException;
            if (webEx != null)
            {
                // Only an HTTP error status has its code, description and body logged. Other
                // WebException statuses return the empty string without logging.
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    var resp = webEx.Response as HttpWebResponse;
                    if (resp != null)
                    {
                        var result = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                        Debug.Log(string.Format("[ELVANOR] :  {0} {1} {2}", resp.StatusCode, resp.StatusDescription, result));
                    }
                }
            }
            else
            {
                Debug.Log("[ELVANOR] : " + ex.ToString());
            }
            return string.Empty;
        }
    }
}
