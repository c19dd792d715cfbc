// Stand-in for Unity's Android JNI bridge (AndroidJavaClass, AndroidJavaObject). Calls reach C#
// stand-ins of the Java classes by method name: the native audio plugin, which prints what it
// plays, and the Unity activity's vibrator, a device, which prints each buzz.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, Type> JavaClasses = new Dictionary<string, Type>
        {
            ["com.gamedev.prileren.androidnativeaudio.AndroidNativeAudioPlugin"] = typeof(AndroidNativeAudioPlugin),
            ["com.unity3d.player.UnityPlayer"] = typeof(UnityPlayer),
        };

        private readonly object _instance;
        protected readonly Type _class;

        protected AndroidJavaObject(Type javaClass, object instance) { _class = javaClass; _instance = instance; }

        public AndroidJavaObject(string className) : this(JavaClasses[className], null) { }

        private static object Wrap(object value) => value == null || value.GetType().IsPrimitive || value is string ? value : new AndroidJavaObject(value.GetType(), value);

        private static object Invoke(Type type, object target, string method, object[] args)
        {
            object[] unwrapped = Array.ConvertAll(args, a => a is AndroidJavaObject o ? o._instance : a);
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            return type.GetMethod(method, flags).Invoke(target, unwrapped);
        }

        public void Call(string method, params object[] args) => Invoke(_class, _instance, method, args);
        public T Call<T>(string method, params object[] args) => (T)Wrap(Invoke(_class, _instance, method, args));
        public T CallStatic<T>(string method, params object[] args) => (T)Wrap(Invoke(_class, null, method, args));
        public T GetStatic<T>(string field) => (T)Wrap(_class.GetField(field).GetValue(null));
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>com.unity3d.player.UnityPlayer: the current activity.</summary>
    internal class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    internal class Activity
    {
        public object getSystemService(string name) => name == "vibrator" ? new Vibrator() : null;
    }

    internal class Vibrator
    {
        public void vibrate(long milliseconds) => Console.WriteLine("[buzz " + milliseconds + " ms]");
    }

    /// <summary>The native audio plugin: sound files are looked up under the path given to
    /// Initialize, relative to the program's folder; playing prints the sound's name.</summary>
    internal class AndroidNativeAudioPlugin
    {
        private static readonly AndroidNativeAudioPlugin Instance = new AndroidNativeAudioPlugin();
        private readonly List<string> _sounds = new List<string>();
        private string _path = "";
        private int _streams;

        public static AndroidNativeAudioPlugin getInstance() => Instance;

        public void Initialize(Activity activity, string path, int threads) => _path = path;

        public int LoadSound(string fileName)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, _path, fileName))) return -1;
            _sounds.Add(fileName);
            return _sounds.Count - 1;
        }

        public void PlaySound(int id)
        {
            // Like a sound pool, an id that isn't loaded plays nothing.
            if (id >= 0 && id < _sounds.Count) Console.WriteLine("[sound " + _sounds[id] + "]");
        }

        public int PlayInterruptibleSound(int id)
        {
            PlaySound(id);
            return ++_streams;
        }

        public void InterruptSound(int streamId) => Console.WriteLine("[sound stream " + streamId + " stopped]");

        public void Release()
        {
            _sounds.Clear();
            Console.WriteLine("[audio released]");
        }
    }
}
