// Stand-in for the Unity engine (see README): WWW doing real HTTP GETs, form POSTs and file:// reads,
// and the media types it decodes (textures sized from a PNG header, audio clips timed from a WAV
// header, asset bundles whose main asset is a blank placeholder object), plus renderers, cameras and
// audio sources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        const int FramesToLoad = 3;
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;
        string failure;
        byte[] data;
        int frames;
        bool done;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        // With a form, the request is a POST of its fields.
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(url, form);
            Player.requests.Add(this);
        }

        async Task<byte[]> Fetch(string address, WWWForm form)
        {
            try
            {
                if (address.StartsWith("file://")) return File.ReadAllBytes(address.Substring(7));
                using (HttpResponseMessage response = form == null ? await client.GetAsync(address).ConfigureAwait(false)
                    : await client.PostAsync(address, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return body;
                }
            }
            catch (Exception e)
            {
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
                return new byte[0];
            }
        }

        // A request takes a fixed number of frames, so runs repeat whatever the network's speed.
        internal bool Tick()
        {
            if (++frames < FramesToLoad) return false;
            // Blocks the frame for up to 30 seconds waiting on the download, which Unity's WWW
            // never does.
            task.Wait(TimeSpan.FromSeconds(30));
            data = task.IsCompleted ? task.Result : new byte[0];
            if (!task.IsCompleted) failure = "Request timeout";
            return done = true;
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : (float)frames / FramesToLoad; } }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                // Only the size is read from the PNG header, and the pixels are never decoded, so
                // GetPixels gives all-zero colours. JPEG and other data fall back to a blank 8x8
                // texture, where Unity decodes the image.
                Texture2D made = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
                made.name = Path.GetFileName(UnEscapeURL(url));
                return made;
            }
        }

        public AudioClip audioClip
        {
            get
            {
                byte[] b = bytes;
                // Only RIFF/WAVE data yields a clip, and it has a length but no samples; for
                // example, 176400 data bytes at a byte rate of 176400 give 1 second. Unity also
                // decodes other audio formats.
                if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return null;
                int byteRate = 0, dataSize = -1;
                for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
                {
                    string chunk = Encoding.ASCII.GetString(b, i, 4);
                    if (chunk == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
                    if (chunk == "data") { dataSize = BitConverter.ToInt32(b, i + 4); break; }
                }
                if (byteRate <= 0 || dataSize < 0) return null;
                return new AudioClip { name = Path.GetFileNameWithoutExtension(UnEscapeURL(url)), length = (float)dataSize / byteRate };
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && data.Length > 0)
                {
                    // The body is read as text, not as a real bundle. The first non-blank line
                    // names a placeholder prefab that gets a Renderer, or it is named "Asset" when
                    // there is no such line.
                    string first = Encoding.UTF8.GetString(data).Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
                    GameObject main = Player.NewPrefab(first ?? "Asset");
                    main.AddComponent<Renderer>();
                    bundle = new AssetBundle { name = main.name, mainAsset = main };
                }
                return bundle;
            }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public sealed class AssetBundle : Object
    {
        public Object mainAsset { get; internal set; }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) Object.Destroy(mainAsset);
            mainAsset = null;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Time runs while playing and the clip stops at its end.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        float position;
        public bool isPlaying { get; private set; }
        public float time
        {
            get { return position; }
            set { position = Math.Max(0, clip == null ? value : Math.Min(value, clip.length)); }
        }

        public void Play()
        {
            isPlaying = true;
            // No sound is produced: the call only flips the flag and writes a line to the host's
            // output.
            Player.OutputSink("[audio] " + name + " plays " + (clip == null ? "nothing" : clip.name));
        }
        public void Pause() { isPlaying = false; }
        /// <summary>
        /// The scheduled time is ignored, so playback starts at once, while Unity waits until that
        /// DSP time.
        /// </summary>
        public void PlayScheduled(double scheduledTime) { isPlaying = true; }

        internal void Advance(float delta)
        {
            if (!isPlaying) return;
            position += delta;
            if (clip == null || position >= clip.length) { isPlaying = false; position = 0; }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = "Texture2D " + width + "x" + height; }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        public Color[] GetPixels() { return pixels ?? new Color[width * height]; }
        /// <summary>
        /// An empty body: there is no GPU upload, so pixels exist only in the array kept by
        /// SetPixels.
        /// </summary>
        public void Apply() { }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    // The host's camera devices; a frame is a blank placeholder image.
    public sealed class WebCamTexture : Texture
    {
        public WebCamTexture() { width = 640; height = 480; deviceName = Player.CameraDevices.FirstOrDefault(); name = "WebCamTexture"; }
        public static WebCamDevice[] devices { get { return Player.CameraDevices.Select(d => new WebCamDevice { name = d }).ToArray(); } }
        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Every frame is a fresh all-zero 640x480 array, while Unity returns the camera's current
        /// image.
        /// </summary>
        public Color[] GetPixels() { return new Color[width * height]; }
    }

    public sealed class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material { name = name }); }
            set { m_Material = value; }
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public sealed class Camera : Behaviour { }
}
