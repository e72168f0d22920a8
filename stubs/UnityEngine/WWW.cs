// Stand-in for Unity's WWW and WWWForm. A request is done when it is made: file://, plain paths and
// jar:file://APK!/ENTRY read files; http and https go through HttpClient. The environment variable
// WWW_SERVER (say http://127.0.0.1:8700) replaces the scheme and host of every http(s) URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddField(string fieldName, string value) { content.Add(new StringContent(value), fieldName); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            var part = new ByteArrayContent(contents);
            part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
            content.Add(part, fieldName, fileName ?? "file.dat");
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        AssetBundle bundle;
        readonly string url;

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, null) { }

        /// <summary>
        /// The request runs to the end inside the constructor, so isDone is already true when it
        /// returns; Unity's WWW loads in the background and is polled or yielded on.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://")) Fetch(form);
                else if (url.StartsWith("jar:file://")) ReadEntry(url.Substring("jar:file://".Length));
                else bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring("file://".Length) : url);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        void Fetch(WWWForm form)
        {
            var uri = new Uri(url);
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (!string.IsNullOrEmpty(server)) uri = new Uri(server.TrimEnd('/') + uri.PathAndQuery);
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri) { Content = form?.content };
            using (var response = client.Send(request))
            {
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        void ReadEntry(string path)
        {
            int split = path.IndexOf("!/", StringComparison.Ordinal);
            using (var zip = ZipFile.OpenRead(path.Substring(0, split)))
            {
                var entry = zip.GetEntry(path.Substring(split + 2)) ?? throw new FileNotFoundException("no entry " + path);
                var stream = new MemoryStream();
                using (var s = entry.Open()) s.CopyTo(stream);
                bytes = stream.ToArray();
            }
        }

        /// <summary>A new texture each time, decoded from PNG or JPEG and named after the file; null when the data is no image.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = Texture2D.Decode(bytes);
                if (t != null) t.name = Path.GetFileNameWithoutExtension(url);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get { return bundle ?? (bundle = AssetBundle.Read(Path.GetFileNameWithoutExtension(url), bytes)); }
        }
    }
}
