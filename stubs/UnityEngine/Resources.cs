// Stand-in for the Unity engine's resources and sound (UnityEngine is not rebuilt here). Assets
// load from Assets/Resources/<path>.<ext> beside the program: a .png gives a Texture2D of the size
// in its header, a .wav an AudioClip as long as its data, a .prefab a GameObject to instantiate.
// There is no speaker: each clip played prints one line.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                return new Texture2D { name = name, width = BigEndian(png, 16), height = BigEndian(png, 20) };
            }
            if (File.Exists(file + ".wav"))
            {
                byte[] wav = File.ReadAllBytes(file + ".wav");
                int byteRate = 0, dataSize = 0;
                for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
                {
                    string chunk = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                    if (chunk == "fmt ") byteRate = BitConverter.ToInt32(wav, at + 16);
                    if (chunk == "data") dataSize = BitConverter.ToInt32(wav, at + 4);
                }
                return new AudioClip { name = name, length = (float)dataSize / byteRate };
            }
            if (File.Exists(file + ".prefab")) return new GameObject(name, false);
            return null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public void Play() { Debug.Log("sound: " + clip.name + (loop ? " (loop)" : string.Empty)); }

        public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("sound: " + clip.name); }
    }
}
