// Stand-in for the Unity engine's saved settings (PlayerPrefs), its web request (WWW), the
// camera, sound and animation components and the asset types the game uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Kept in memory, and in a file once the player names one.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[2];
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            if (file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in values)
                lines.Add((kv.Value is int ? "i\t" : "s\t") + kv.Key + "\t" + kv.Value);
            File.WriteAllLines(file, lines);
        }
    }

    // A real HTTP GET in the background; text stays empty when it fails.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        Task<string> download;

        public WWW(string url)
        {
            download = Task.Run(async () =>
            {
                try { return await client.GetStringAsync(url); }
                catch (Exception) { return ""; }
            });
        }

        public bool isDone { get { return download.IsCompleted; } }

        public string text { get { return isDone ? download.Result : ""; } }

        // A coroutine that waits for the download takes it up in the next frame that has it.
        internal void Finish()
        {
            download.Wait();
        }
    }

    public class Camera : Behaviour
    {
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                    if (c.enabled)
                        return c;
                return null;
            }
        }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component { }

    // Prints what it plays; a source with a clip plays it when it is switched on (play on awake).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip audioClip)
        {
            if (enabled && gameObject.activeInHierarchy && audioClip)
                Console.WriteLine("[sound] " + audioClip.name);
        }

        public void Play()
        {
            PlayOneShot(clip);
            isPlaying = loop;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void EnabledChanged()
        {
            if (enabled)
                Play();
        }
    }

    public class Animation : Behaviour
    {
        public void Play()
        {
            Play(name);
        }

        public void Play(string animation)
        {
            Console.WriteLine("[animation] " + animation);
        }
    }
}
