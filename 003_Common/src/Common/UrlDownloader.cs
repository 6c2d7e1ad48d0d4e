/*
 * Fetches the body of an HTTP resource as a UTF-8 string into the public Html field, either by GET
 * with the parameters in the query string or by a form-encoded POST. Url and Parameters are stored
 * on the instance before each request, so one object serves one request at a time. The private
 * Download and PostDownload read those fields and hand the response to GetResponse, which fills
 * Html. StartDownload runs the GET on a background thread, while the public overloads and the
 * static Download run synchronously. Errors are reported through ExMgr.Alert and leave Html
 * unchanged.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Specialized;
using System.Threading;
using System.Text;
using System.Web;

namespace Common
{
    /// <summary>
    /// Summary description for UrlDownloader.
    /// </summary>
    public class UrlDownloader
    {
        private const int buffersize = 1024;

        public string Url;
        public NameValueCollection Parameters;
        public bool Downloaded = false;
        
        /// <summary>
        /// Invoked on whichever thread ran the GET, after Html is filled; the POST path does not
        /// invoke it.
        /// </summary>
        public VoidDelegate OnDownloaded;

        public void StartDownload(string url, NameValueCollection prms)
        {
            this.Url = url;
            this.Parameters = prms;

            try
            {
                Thread VerifyAddresses_Thread = new Thread(new ThreadStart(Download));
                // A background thread does not keep the process alive if the application exits
                // during a download.
                VerifyAddresses_Thread.IsBackground = true;
                VerifyAddresses_Thread.Start();
            }
            catch (Exception ex)
            {
                ExMgr.Alert(ex);
            }
        }


        public string Html = string.Empty;

        public void Download(string url, NameValueCollection prms)
        {
            this.Url = url;
            this.Parameters = prms;

            this.Download();
        }

        public void PostDownload(string url, NameValueCollection prms)
        {
            this.Url = url;
            this.Parameters = prms;

            this.PostDownload();
        }

        void GetResponse(HttpWebResponse res)
        {
            Stream s = res.GetResponseStream();
            Encoding e = Encoding.GetEncoding("utf-8");
            StreamReader sr = new StreamReader(s, e);

            // Reads in chunks of buffersize characters until Read returns 0, which marks the end
            // of the stream.
            char[] buffer = new char[buffersize];
            int charactersrecieved;

            StringBuilder sb = new StringBuilder();

            do
            {
                charactersrecieved = sr.Read(buffer, 0, buffersize);
                if (charactersrecieved > 0)
                {
                    String recievedstring = new String(buffer, 0, charactersrecieved);
                    sb.Append(recievedstring);
                }
            }
            while (charactersrecieved != 0);

            sr.Close();
            res.Close();
            
            this.Html = sb.ToString();
        }

        void Download()
        {
            try
            {
                string url = Url;
                if (Parameters != null)
                {
                    StringBuilder sb = new StringBuilder();
                    // For parameters a=1 and b="x y" the URL becomes Url + "?a=1&b=x+y&": each
                    // value is URL-encoded, keys are not, and every pair is followed by &.
                    sb.AppendFormat("{0}?", this.Url);

                    for (int i = 0; i < Parameters.Count; i++)
                    {
                        sb.AppendFormat("{0}={1}&", this.Parameters.GetKey(i), HttpUtility.UrlEncode(this.Parameters[i]));
                    }

                    url = sb.ToString();
                }

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();

                GetResponse(res);

                if (OnDownloaded != null)
                {
                    OnDownloaded();
                }
            }
            catch (ThreadAbortException )
            {
                
            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
            }
        }

        void PostDownload()
        {
            try
            {
                string postData = null;

                if (Parameters != null)
                {
                    StringBuilder sb = new StringBuilder();

                    for (int i = 0; i < Parameters.Count; i++)
                    {
                        // The & goes only between pairs, so a=1 and b=2 become a=1&b=2.
                        if (i > 0)
                        {
                            sb.Append("&");
                        }

                        sb.AppendFormat("{0}={1}", this.Parameters.GetKey(i), HttpUtility.UrlEncode(this.Parameters[i]));
                    }

                    postData = sb.ToString();
                }

                byte[] data = Encoding.UTF8.GetBytes(postData);

                // Prepare web request...
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(this.Url);
                req.Method = "POST";
                // 120 * 1000 ms is two minutes, covering both getting the request stream and
                // getting the response.
                req.Timeout = 120 * 1000;
                req.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is the UTF-8 byte count rather than the character count, so
                // non-ASCII values still match the body written below.
                req.ContentLength = data.Length;

                Stream newStream = req.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();

                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                GetResponse(res);
            }
            catch (ThreadAbortException)
            {

            }
            catch (Exception e)
            {
                ExMgr.Alert(e);
            }
        }

        #region Статические методы

        /// <summary>
        /// Synchronous GET without parameters; returns an empty string if the request fails.
        /// </summary>
        public static string Download(string url)
        {
            UrlDownloader ud = new UrlDownloader();
            ud.Download(url, null);

            return ud.Html;
        }
        
        #endregion
    }
}
