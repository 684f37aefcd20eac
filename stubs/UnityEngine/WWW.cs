// Stands in for Unity's engine: the WWW request, fetched at once over HttpClient and done from the next frame on.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine {
    public class WWW : IDisposable {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly string url;
        readonly int frame;
        readonly byte[] data = Array.Empty<byte>();
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
            this.url = url;
            frame = EngineHost.frameCount;
            try {
                using var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null) {
                    foreach (var h in headers) {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                // The request runs to its end inside the constructor here, blocking the caller;
                // Unity's WWW downloads in the background.
                using var response = client.Send(request);
                var body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode) data = body;
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            } catch (Exception e) {
                error = e.Message;
            }
        }

        public bool isDone => EngineHost.frameCount > frame;
        public float progress => isDone ? 1 : 0;
        public string error { get; private set; }
        public byte[] bytes => data;
        public string text => System.Text.Encoding.UTF8.GetString(data);
        public AssetBundle assetBundle => isDone ? bundle : null;

        /// <summary>
        /// The version is ignored and nothing is cached in this stub; Unity caches bundles by URL
        /// and version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) {
            var www = new WWW(url);
            if (www.error != null) return www;
            try {
                www.bundle = AssetBundle.Parse(LastSegment(url), www.text);
            } catch (Exception e) {
                www.error = "AssetBundle: " + e.Message;
            }
            return www;
        }

        /// <summary>
        /// Only the size and name are set here; Unity decodes the image pixels into the texture.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) {
            if (tex == null || error != null) return;
            var size = ImageSize(data);
            if (size != null) {
                tex.width = size.Value.w;
                tex.height = size.Value.h;
            }
            tex.name = LastSegment(url);
        }

        public void Dispose() { }

        static string LastSegment(string u) {
            int q = u.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) u = u.Substring(0, q);
            return u.Substring(u.LastIndexOf('/') + 1);
        }

        static (int w, int h)? ImageSize(byte[] b) {
            int Be16(int i) => b[i] << 8 | b[i + 1];
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return (Be16(16) << 16 | Be16(18), Be16(20) << 16 | Be16(22));
            if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return null;
            int p = 2;
            while (p + 8 < b.Length) {
                if (b[p] != 0xFF) { p++; continue; }
                int m = b[p + 1];
                if (m == 0xFF) { p++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return (Be16(p + 7), Be16(p + 5));
                if (m == 0x01 || m >= 0xD0 && m <= 0xD8) { p += 2; continue; }
                p += 2 + Be16(p + 2);
            }
            return null;
        }
    }
}
