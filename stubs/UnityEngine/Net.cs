// Stand-in for Unity's WWW and WWWForm: real HTTP requests (GET, or POST of a form) made when the
// WWW is created; the scripts' URLs are inspector fields that runs and tests point at this machine.
// The request is answered before the constructor returns, so a coroutine waiting on it resumes the
// next frame whatever the frame rate; addresses off this machine are not reached (they fail as with
// no network).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
        byte[] bytesValue = new byte[0];
        string errorValue;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            if (!url.Contains("://")) url = "http://" + url;
            try
            {
                var uri = new Uri(url);
                if (!uri.IsLoopback) throw new HttpRequestException($"{uri.Host} is off this machine: the stand-in reaches only 127.0.0.1");
                using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using var response = client.Send(request);
                bytesValue = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) errorValue = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception ex)
            {
                errorValue = ex.Message;
            }
        }

        public bool isDone => true;
        public string error => errorValue;
        public byte[] bytes => bytesValue;
        public int bytesDownloaded => bytes.Length;
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>A texture sized from the PNG header of the reply.</summary>
        public Texture2D texture
        {
            get
            {
                var b = bytes;
                if (b.Length < 24 || Encoding.ASCII.GetString(b, 1, 3) != "PNG") return new Texture2D(8, 8);
                int Read(int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
                return new Texture2D(Read(16), Read(20));
            }
        }
    }
}
