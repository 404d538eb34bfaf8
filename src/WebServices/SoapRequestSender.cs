/*
 * Sends XML to a URL over HTTP and returns the reply parsed as XML. SendRequest calls PostXml,
 * which builds the request through CreateRequestProxy and CreateRequest: URL e, one header made
 * from fixed text plus o, default credentials, and a content type and method looked up by number.
 * PostXml then wraps the caller's text s between fixed strings and parses the result as XML. It
 * writes that XML to the request stream and reads the whole response as text. The small static
 * helpers take object arguments and cast them to the real types, so a wrong type fails at run
 * time.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;

namespace WebServices
{
    class SoapRequestSender
    {
        /// <summary>
        /// Throws if the response text is not well-formed XML; no partial document is returned.
        /// </summary>
        public static XmlDocument SendRequest(object e, object o, object s)
        {
            XmlDocument k = new XmlDocument();
            k.LoadXml(PostXml(e, o, s));
            return k;
        }
        static string PostXml(object e, object o, object s)
        {
            var n = (System.Net.HttpWebRequest)CreateRequestProxy(e, o);
            var xml = new XmlDocument();
            // Argument s is cast to string when appended, so a non-string throws
            // InvalidCastException, while null appends nothing.
            var sb = new StringBuilder((string)GetString(18584));
            AppendText(sb, GetString(18726));
            AppendText(sb, GetString(18930));
            AppendText(sb, s);
            AppendText(sb, GetString(18956));
            AppendText(sb, GetString(18984));
            string r="";
            // Parsing before GetRequestStream means malformed combined text throws before the
            // request body is opened.
            LoadXmlText(xml, sb.ToString());
            var m = GetRequestStream(n);
            try
            {
                xml.Save((System.IO.Stream)m);
            }
            finally
            {
                // Closing the request stream completes the body; this must happen before
                // GetResponse is called.
                if (m != null) DisposeObject(m);
            }
            // For HttpWebRequest, an error status code makes GetResponse throw WebException, so r
            // is not returned in that case.
            var q = n.GetResponse();
            try
            {
                var d = new System.IO.StreamReader((System.IO.Stream)GetResponseStream(q));
                try
                {
                    r = (string)ReadAll(d);
                }
                finally
                {
                    if (d != null) DisposeObject(d);
                }
            }
            finally
            {
                if (q != null) DisposeObject(q);
            }
            return r;
        }
        static System.Net.HttpWebRequest CreateRequest(object e, object o)
        {
            var n = (System.Net.HttpWebRequest)System.Net.WebRequest.Create((string)e);
            SetCredentials(n, GetDefaultCredentials());
            // WebHeaderCollection.Add(string) needs the combined text in name:value form,
            // otherwise it throws ArgumentException.
            AddHeader(n.Headers, Concat(GetString(19020), o));
            SetContentType(n, GetString(19048));
            SetMethod(n, GetString(19100));
            return n;
        }
        static object instance;
        internal static bool HasNoInstance()
        {
            return instance == null;
        }

        internal static SoapRequestSender GetInstance()
        {
            return (SoapRequestSender)instance;
        }

        internal static object CreateRequestProxy(object e, object o)
        {
            return CreateRequest(e, o);
        }

        /// <summary>
        /// Looks up a string by an opaque numeric key in another class; callers cast the result to
        /// string.
        /// </summary>
        internal static object GetString(Int32 e)
        {
            return ByU4gPI9Pm9XNKubhI.vnVCaZQM9lPwRl20fM.kbv0HsOwbY(e);
        }

        internal static object AppendText(object e, object o)
        {
            return ((System.Text.StringBuilder)e).Append((string)o);
        }

        internal static void LoadXmlText(object e, object o)
        {
            ((System.Xml.XmlDocument)e).LoadXml((string)o);
        }

        internal static object GetRequestStream(object e)
        {
            return ((System.Net.WebRequest)e).GetRequestStream();
        }

        internal static void DisposeObject(object e)
        {
            ((System.IDisposable)e).Dispose();
        }

        internal static object GetResponseStream(object e)
        {
            return ((System.Net.WebResponse)e).GetResponseStream();
        }

        /// <summary>
        /// Reads the entire remaining response body into memory as one string.
        /// </summary>
        internal static object ReadAll(object e)
        {
            return ((System.IO.TextReader)e).ReadToEnd();
        }

        /// <summary>
        /// These are the credentials of the current security context, sent with the request when
        /// the server asks for authentication.
        /// </summary>
        internal static object GetDefaultCredentials()
        {
            return System.Net.CredentialCache.DefaultCredentials;
        }

        internal static void SetCredentials(object e, object o)
        {
            ((System.Net.WebRequest)e).Credentials = (System.Net.ICredentials)o;
        }

        internal static object Concat(object e, object o)
        {
            return string.Concat((string)e, (string)o);
        }

        internal static void AddHeader(object e, object o)
        {
            ((System.Net.WebHeaderCollection)e).Add((string)o);
        }

        internal static void SetContentType(object e, object o)
        {
            ((System.Net.WebRequest)e).ContentType = (string)o;
        }

        internal static void SetMethod(object e, object o)
        {
            ((System.Net.WebRequest)e).Method = (string)o;
        }

        internal static void InitializeRuntime()
        {
            ByU4gPI9Pm9XNKubhI.vnVCaZQM9lPwRl20fM.b0X0aVPH8Y();
        }

        public SoapRequestSender()
        {
            InitializeRuntime();
            NQ3pbBgSx7BaQ4pd5L.VCI6eprBXtwIrV0tXq.l83NVv0z8TkCP();
        }
    }
}
