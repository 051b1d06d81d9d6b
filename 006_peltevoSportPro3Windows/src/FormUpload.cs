/*
 * Builds a multipart/form-data request body in memory and posts it over HTTP.
 * MultipartFormDataPost picks a random boundary and has GetMultipartFormData encode every
 * dictionary entry as one part, in the dictionary's enumeration order. It then sets the content
 * length from the finished buffer, writes the buffer to the request stream and asks for the
 * response. Headers and text values go through Write as UTF-8, while file parts are copied as raw
 * bytes. The returned response is left open for the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace peltevo.SportPro3.Windows
{
    /// <summary>
    /// Posts a form as multipart/form-data: plain values as text fields, FileParameter values as
    /// file parts.
    /// </summary>
    public static class FormUpload
    {
        private static readonly Encoding oEncoding = Encoding.UTF8;

        #region FileParameter
        /// <summary>
        /// A file sent as one part of the form.
        /// </summary>
        public class FileParameter
        {
            private byte[] aFile;
            private string sFileName;
            private string sContentType;

            public byte[] File { get { return aFile; } }
            public string FileName { get { return sFileName; } }
            public string ContentType { get { return sContentType; } }

            public FileParameter(byte[] file, string fileName, string contentType)
            {
                aFile = file;
                sFileName = fileName;
                sContentType = contentType;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sends the parameters to the url and returns the server's response; a failed request
        /// throws WebException to the caller.
        /// </summary>
        public static HttpWebResponse MultipartFormDataPost(string sUrl, string sUserAgent, Dictionary<string, object> dictParams)
        {
            // The boundary must not occur inside any part's content. Ten dashes followed by a GUID
            // in "N" format (32 hex digits) make a clash unlikely, but the body is not searched
            // for it.
            string sBoundary = "----------" + Guid.NewGuid().ToString("N");
            byte[] aData = GetMultipartFormData(dictParams, sBoundary);

            HttpWebRequest oRequest = (HttpWebRequest)WebRequest.Create(sUrl);
            oRequest.Method = "POST";
            oRequest.ContentType = "multipart/form-data; boundary=" + sBoundary;
            oRequest.UserAgent = sUserAgent;
            // ContentLength comes from the finished buffer, so the whole body has to be built
            // before the request stream is opened.
            oRequest.ContentLength = aData.Length;

            using (Stream oStream = oRequest.GetRequestStream())
            {
                oStream.Write(aData, 0, aData.Length);
            }
            // A non-success status reaches the caller as a WebException thrown by GetResponse.
            return (HttpWebResponse)oRequest.GetResponse();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For {"a": 1} and boundary B the result is "--B\r\nContent-Disposition: form-data;
        /// name=\"a\"\r\n\r\n1\r\n--B--\r\n". An empty dictionary yields only "\r\n--B--\r\n".
        /// </summary>
        private static byte[] GetMultipartFormData(Dictionary<string, object> dictParams, string sBoundary)
        {
            MemoryStream oStream = new MemoryStream();
            bool bFirst = true;

            foreach (KeyValuePair<string, object> oParam in dictParams)
            {
                // Parts after the first are separated from the previous one by a line break.
                if (!bFirst)
                    Write(oStream, "\r\n");
                bFirst = false;

                FileParameter oFile = oParam.Value as FileParameter;
                if (oFile != null)
                {
                    Write(oStream, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                        sBoundary, oParam.Key, oFile.FileName ?? oParam.Key, oFile.ContentType ?? "application/octet-stream"));
                    // File must be non-null, and its bytes are written unchanged after the part
                    // header.
                    oStream.Write(oFile.File, 0, oFile.File.Length);
                }
                else
                {
                    // The value is formatted through string.Format, so it uses ToString under the
                    // current culture, and a null value becomes empty text.
                    Write(oStream, string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                        sBoundary, oParam.Key, oParam.Value));
                }
            }

            // The leading CRLF ends the last part's content before the closing delimiter, which
            // has the trailing "--".
            Write(oStream, "\r\n--" + sBoundary + "--\r\n");
            return oStream.ToArray();
        }

        private static void Write(Stream oStream, string sText)
        {
            // Encoding.GetBytes emits no byte-order mark, so no stray bytes enter the body.
            byte[] aText = oEncoding.GetBytes(sText);
            oStream.Write(aText, 0, aText.Length);
        }
        #endregion
    }
}
