// Stand-in for the Unity engine: WWW, one HTTP GET (or POST with data) run through HttpClient; a file:// URL reads the file.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public bool isDone { get { return done; } }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            Task.Run(async () =>
            {
                byte[] body = null;
                string err = null;
                try
                {
                    HttpResponseMessage response;
                    if (url.StartsWith("file://"))
                    {
                        Finish(System.IO.File.ReadAllBytes(url.Substring("file://".Length)), null);
                        return;
                    }
                    if (postData == null)
                        response = await client.GetAsync(url, cancel.Token);
                    else
                    {
                        var content = new ByteArrayContent(postData);
                        content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        response = await client.PostAsync(url, content, cancel.Token);
                    }
                    body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    if (!response.IsSuccessStatusCode)
                        err = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    err = e.Message;
                }
                Finish(body, err);
            });
        }

        void Finish(byte[] body, string err)
        {
            lock (cancel)
            {
                if (done) return;
                bytes = body;
                error = err;
                done = true;
            }
        }

        // Ends an unfinished request with an error; a finished one keeps its data.
        public void Dispose()
        {
            Finish(null, "aborted");
            cancel.Cancel();
        }
    }
}
