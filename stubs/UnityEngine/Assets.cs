/*
 * Stand-in for Unity's assets and media components: Resources (files under Resources/ beside the
 * program: a .png is a Sprite, a .wav an AudioClip), PlayerPrefs (kept in a plain file in the
 * current folder), Animation (clips with a length, no rendering), AudioSource (prints the clip,
 * there is no audio device), Camera, Canvas and CanvasRenderer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AnimationClip : Object
    {
        public float length;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Only files ending in .png or .wav are looked for, and the first one found that has the
        /// requested type is returned; Unity's Resources.Load finds assets of any kind.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) =>
            new[] { ".png", ".wav" }.Select(ext => Asset(Path.Combine(root, path + ext))).FirstOrDefault(systemTypeInstance.IsInstanceOfType);

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(root, path);
            return Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).Select(Asset).OfType<T>().ToArray() : new T[0];
        }

        static Object Asset(string file)
        {
            if (!File.Exists(file)) return null;
            if (!assets.TryGetValue(file, out var asset))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                asset = Path.GetExtension(file) == ".png" ? new Sprite { name = name } : (Object)new AudioClip { name = name };
                assets[file] = asset;
            }
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        /// <summary>Read from the file at first use; each line is "i KEY VALUE" or "s KEY VALUE".</summary>
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FileName))
                {
                    foreach (var parts in File.ReadAllLines(FileName).Select(l => l.Split(' ', 3)).Where(p => p.Length == 3))
                        prefs[parts[1]] = parts[0] == "i" ? int.Parse(parts[2]) : (object)parts[2];
                }
                return prefs;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => Prefs[key] = value;

        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) && v is string s ? s : string.Empty;

        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void DeleteAll() => Prefs.Clear();

        public static void Save() =>
            File.WriteAllLines(FileName, Prefs.Select(p => (p.Value is int ? "i " : "s ") + p.Key + " " + p.Value));
    }

    public class Animation : Behaviour
    {
        internal readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        internal string playing;
        double until;

        /// <summary>The default clip, which Play() plays.</summary>
        public AnimationClip clip { get; set; }

        public bool isPlaying => playing != null && Engine.now < until - 1e-6;

        public void AddClip(AnimationClip newClip, string newName)
        {
            newClip.name = newName;
            clips[newName] = newClip;
        }

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out var c)) return false;
            playing = animation;
            until = Engine.now + c.length;
            return true;
        }

        public void Stop() => playing = null;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Camera : Behaviour
    {
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// Always 1 here; in Unity the scale factor follows the canvas scaler settings and the
        /// screen.
        /// </summary>
        public float scaleFactor => 1f;
    }

    public class CanvasRenderer : Component { }
}
