// Stand-in for Unity's platform classes, not the engine: the application, web requests, the Android bridge,
// and plain holders for images, sound and cameras (nothing is rendered or played).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        internal static string dataPath;

        /// <summary>
        /// Always Android in this stub, whatever the machine; Unity reports the platform the player
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The PERSISTENT_DATA_PATH setting, else a temporary folder for this run.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? (dataPath ??= Directory.CreateTempSubdirectory("game-").FullName);

        public static void OpenURL(string url) => Engine.Print("url: " + url);

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Print("quit");
        }
    }

    /// <summary>A real HTTP GET; HttpClient takes the http_proxy setting.</summary>
    public class WWW
    {
        readonly Task<(byte[] bytes, string error)> request;

        public WWW(string url) { request = Get(url); }

        static async Task<(byte[], string)> Get(string url)
        {
            try
            {
                using var client = new HttpClient();
                using var response = await client.GetAsync(url);
                if (!response.IsSuccessStatusCode) return (null, (int)response.StatusCode + " " + response.ReasonPhrase);
                return (await response.Content.ReadAsByteArrayAsync(), null);
            }
            catch (Exception e)
            {
                return (null, e.Message);
            }
        }

        internal void Wait() => request.Wait();
        public byte[] bytes => request.Result.bytes;
        public string text => System.Text.Encoding.UTF8.GetString(bytes ?? new byte[0]);
        public string error => request.Result.error;
    }

    /// <summary>The Android side's stand-in: a call is printed for the host, who answers with SendMessage.</summary>
    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        /// <summary>
        /// Only prints the call; Unity's AndroidJavaClass invokes the Java static method.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) => Engine.Print("android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public struct Vector2
    {
        public static Vector2 zero => new Vector2();
    }

    public struct Vector3
    {
        public static Vector3 zero => new Vector3();
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Keeps the bytes and returns true without decoding, so the size stays as built; Unity
        /// decodes PNG or JPG data, resizes the texture and returns false when it can't.
        /// </summary>
        public bool LoadImage(byte[] data) { this.data = data; return true; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    public class AudioClip : Object
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => Engine.Print("sound: " + clip?.name);
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
