// Stand-in for the product web site's API that Renvolin's web site mail merge calls, which cannot
// be had here: an API token for a Google sign-in, a test of that token, and the upload of the grades
// workbook. An id token that the sign-in stand-in (GoogleSignIn) gave out gets a new API token. Tokens
// it did not give out are refused, and an upload is kept in the upload folder under the id it answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace WebServices
{
    public class WebSiteAPI
    {
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly string uploadFolder;
        private readonly GoogleSignIn signIn;
        private int lastFileId;

        public WebSiteAPI(string uploadFolder, GoogleSignIn signIn)
        {
            this.uploadFolder = uploadFolder;
            this.signIn = signIn;
        }

        /// <summary>
        /// The body for a POST to the API, or null when it has no such page. A refusal is an empty
        /// body (gettoken, upload) or "invalid" (testtoken).
        /// </summary>
        public string Answer(string path, HttpListenerRequest request, byte[] body)
        {
            switch (path)
            {
                case "/index.php/api/googlelogin/gettoken":
                    string idToken = FormValue(Encoding.UTF8.GetString(body), "id_token");
                    if (!signIn.GaveIdToken(idToken))
                    {
                        return "";
                    }
                    string token = Guid.NewGuid().ToString("N");
                    lock (tokens)
                    {
                        tokens.Add(token);
                    }
                    return token;
                case "/index.php/api/googlelogin/testtoken":
                    return HasValidToken(request) ? "valid" : "invalid";
                case "/index.php/api/mailmerge/upload":
                    if (!HasValidToken(request))
                    {
                        return "";
                    }
                    string fileName;
                    byte[] content = UploadedFile(request.ContentType, body, out fileName);
                    if (content == null)
                    {
                        return "";
                    }
                    int id = Interlocked.Increment(ref lastFileId);
                    Directory.CreateDirectory(uploadFolder);
                    File.WriteAllBytes(Path.Combine(uploadFolder, id + "_" + Path.GetFileName(fileName)), content);
                    return id.ToString();
                default:
                    return null;
            }
        }

        private bool HasValidToken(HttpListenerRequest request)
        {
            string authorization = request.Headers["Authorization"] ?? "";
            lock (tokens)
            {
                return authorization.StartsWith("Bearer ") && tokens.Contains(authorization.Substring(7));
            }
        }

        internal static string FormValue(string form, string name)
        {
            foreach (string pair in form.Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && parts[0] == name)
                {
                    return Uri.UnescapeDataString(parts[1].Replace('+', ' '));
                }
            }
            return null;
        }

        /// <summary>
        /// The first file part of a multipart/form-data body, or null when there is none.
        /// </summary>
        private static byte[] UploadedFile(string contentType, byte[] body, out string fileName)
        {
            fileName = null;
            int boundaryAt = (contentType ?? "").IndexOf("boundary=", StringComparison.Ordinal);
            if (!(contentType ?? "").StartsWith("multipart/form-data") || boundaryAt < 0)
            {
                return null;
            }
            // Latin-1 maps each byte to one character, so text positions are byte positions.
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            string boundary = "--" + contentType.Substring(boundaryAt + 9).Trim('"');
            int headerStart = text.IndexOf(boundary, StringComparison.Ordinal);
            int headerEnd = headerStart < 0 ? -1 : text.IndexOf("\r\n\r\n", headerStart, StringComparison.Ordinal);
            int end = headerEnd < 0 ? -1 : text.IndexOf("\r\n" + boundary, headerEnd, StringComparison.Ordinal);
            if (end < 0)
            {
                return null;
            }
            string headers = text.Substring(headerStart, headerEnd - headerStart);
            int nameAt = headers.IndexOf("filename=\"", StringComparison.Ordinal);
            fileName = nameAt < 0 ? "upload" : headers.Substring(nameAt + 10, headers.IndexOf('"', nameAt + 10) - nameAt - 10);
            byte[] content = new byte[end - headerEnd - 4];
            Array.Copy(body, headerEnd + 4, content, 0, content.Length);
            return content;
        }
    }
}
