// Stand-in for Unity's WWW and WWWForm: real HTTP requests (GET, or POST of a form) made when the
// WWW is created; the scripts' URLs are inspector fields that runs and tests point at this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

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
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] bytesValue = new byte[0];
        string errorValue;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            if (!url.Contains("://")) url = "http://" + url;
            task = Fetch(url, form);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                using var response = form == null
                    ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                bytesValue = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) errorValue = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception ex)
            {
                errorValue = ex.Message;
            }
        }

        public bool isDone => task.IsCompleted;
        public string error => isDone ? errorValue : null;
        public byte[] bytes => isDone ? bytesValue : new byte[0];
        public int bytesDownloaded => bytes.Length;
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>A texture sized from the PNG header of the reply.</summary>
        public Texture2D texture
        {
            get
            {
                var b = bytes;
                if (b.Length < 24) return new Texture2D(8, 8);
                int Read(int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
                return new Texture2D(Read(16), Read(20));
            }
        }
    }
}
