// Stand-in for Unity's assets and engine services (UnityEngine): sprites, textures (encoded and decoded
// for real through StbImageWriteSharp and StbImageSharp; no renderer, so ReadPixels reads nothing),
// sound, animation, WWW downloads, scene loading and the Android bridge, answered by a stand-in device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    // A blank placeholder that only has its name.
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }

        public byte[] EncodeToJPG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }

        internal static Texture2D Decode(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height) { pixels = image.Data };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    // Keeps what it was asked to play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = clip != null;
            Host.Print("[sound] play " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played.Add(oneShot);
            Host.Print("[sound] " + oneShot?.name);
        }
    }

    // Keeps the state it was told to play.
    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Rebind()
        {
            state = null;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    // file:// URLs are read from disk, http(s) through HttpClient.
    public class WWW
    {
        readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = url.StartsWith("file://") ? ReadFile(url.Substring("file://".Length)) : new HttpClient().GetByteArrayAsync(url);
            request.ContinueWith(t => t.Exception);
        }

        static Task<byte[]> ReadFile(string path)
        {
            try
            {
                return Task.FromResult(File.ReadAllBytes(path));
            }
            catch (Exception e)
            {
                return Task.FromException<byte[]>(e);
            }
        }

        public bool isDone { get { return request.IsCompleted; } }

        public string error
        {
            get
            {
                Exception e = request.Exception?.InnerException;
                return e == null ? null : e.Message;
            }
        }

        public byte[] bytes { get { return error == null ? request.Result : new byte[0]; } }

        public Texture2D texture { get { return Texture2D.Decode(bytes); } }
    }

    // The Android bridge, answered by a stand-in device: only the calls that ask whether an app is installed.
    public class AndroidJavaObject
    {
        public static readonly List<string> installedPackages = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            if (methodName == "getLaunchIntentForPackage" && !installedPackages.Contains((string)args[0]))
            {
                return null;
            }
            return (T)new AndroidJavaObject(methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
