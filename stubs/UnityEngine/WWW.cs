// Stand-in for Unity: WWW downloads and AssetBundle. A WWW really reads its URL when it is made:
// file:// paths from disk, http:// and https:// with a short timeout, and jar:file://ZIP!/ENTRY
// as that entry of the zip file ZIP (how the game reads bundles out of the Android OBB). It is
// done at once, so a coroutine that yields it resumes on its next step. An AssetBundle only wraps
// the bytes read: nothing in it can be loaded (there is no Unity asset format here).
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        private readonly string address;
        private byte[] data;
        private string failure;
        private bool finished;
        private AssetBundle bundle;

        public WWW(string url)
        {
            address = url;
            try
            {
                data = Read(url);
            }
            catch (Exception ex)
            {
                data = null;
                failure = ex.Message;
            }
            finished = true;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get { return address; } }
        public bool isDone { get { return finished; } }
        public float progress { get { return finished ? 1f : 0f; } }

        /// <summary>Null when the read worked, else what went wrong.</summary>
        public string error { get { return failure; } }

        public byte[] bytes { get { return data ?? new byte[0]; } }

        public string text
        {
            get
            {
                if (data == null) return "";
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        /// <summary>The bytes read, as a bundle; null when the read failed.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (data == null || failure != null) return null;
                if (bundle == null) bundle = new AssetBundle(data, BundleName(address));
                return bundle;
            }
        }

        public void Dispose()
        {
            data = null;
        }

        private static string BundleName(string url)
        {
            string last = url;
            int bang = last.LastIndexOf("!/", StringComparison.Ordinal);
            if (bang >= 0) last = last.Substring(bang + 2);
            int slash = last.LastIndexOf('/');
            if (slash >= 0) last = last.Substring(slash + 1);
            return Path.GetFileNameWithoutExtension(last);
        }

        private static byte[] Read(string url)
        {
            if (string.IsNullOrEmpty(url)) throw new ArgumentException("empty URL");
            if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
            {
                string inner = url.Substring(4);
                int bang = inner.IndexOf("!/", StringComparison.Ordinal);
                if (bang < 0) throw new ArgumentException("no '!/' in jar URL " + url);
                string zipPath = LocalPath(inner.Substring(0, bang));
                string entryName = inner.Substring(bang + 2);
                using (ZipArchive zip = ZipFile.OpenRead(zipPath))
                {
                    ZipArchiveEntry entry = zip.GetEntry(entryName);
                    if (entry == null) throw new FileNotFoundException("No entry " + entryName + " in " + zipPath);
                    using (Stream s = entry.Open())
                    using (var copy = new MemoryStream())
                    {
                        s.CopyTo(copy);
                        return copy.ToArray();
                    }
                }
            }
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                using (HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                        throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                    return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return File.ReadAllBytes(LocalPath(url));
            throw new ArgumentException("Unsupported URL " + url);
        }

        /// <summary>The disk path of a file:// URL (a plain path is kept as it is).</summary>
        private static string LocalPath(string url)
        {
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return url;
            string path = url.Substring(7);
            if (path.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase)) path = path.Substring(9);
            if (!File.Exists(path) && path.Contains("%"))
            {
                string unescaped = Uri.UnescapeDataString(path);
                if (File.Exists(unescaped)) return unescaped;
            }
            return path;
        }
    }

    /// <summary>A bundle read by WWW. It keeps the bytes; no asset in it can be loaded here.</summary>
    public sealed class AssetBundle : Object
    {
        private byte[] data;

        internal AssetBundle(byte[] data, string name)
        {
            this.data = data;
            this.name = name ?? "";
        }

        /// <summary>The bytes read (empty after Unload).</summary>
        internal byte[] bytes { get { return data ?? new byte[0]; } }

        public Object mainAsset { get { return null; } }

        public Object Load(string name) { return null; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            data = null;
        }
    }
}
