// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource, Microphone), which can't be had
// here. Own code, written from the game's calls; a source prints what starts and stops.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float[] data;

        public int frequency { get; private set; }
        public int samples { get { return data.Length; } }

        // A blank clip has no samples.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, data = new float[lengthSamples], frequency = frequency };
        }

        public bool GetData(float[] buffer, int offsetSamples)
        {
            Array.Copy(data, offsetSamples, buffer, 0, Math.Min(buffer.Length, data.Length - offsetSamples));
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            Array.Copy(buffer, 0, data, offsetSamples, Math.Min(buffer.Length, data.Length - offsetSamples));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        bool playing;
        float startedAt;

        public bool isPlaying { get { return playing; } }

        // Seconds into the clip; a blank clip never ends.
        public float time
        {
            get
            {
                float elapsed = playing ? Time.time - startedAt : 0;
                float length = clip == null || clip.samples == 0 ? float.MaxValue : (float)clip.samples / clip.frequency;
                return loop ? elapsed % length : Math.Min(elapsed, length);
            }
        }

        public void Play()
        {
            Stop();
            playing = true;
            startedAt = Time.time;
            Console.WriteLine("[audio] " + name + " plays " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            if (!playing) return;
            playing = false;
            Console.WriteLine("[audio] " + name + " stops");
        }

        public void Pause()
        {
            if (!playing) return;
            playing = false;
            Console.WriteLine("[audio] " + name + " pauses");
        }

        // The samples just played, up to the play position.
        public void GetOutputData(float[] samples, int channel)
        {
            int end = clip == null ? 0 : (int)(time * clip.frequency);
            for (int i = 0; i < samples.Length; i++)
            {
                int j = end - samples.Length + i;
                samples[i] = j >= 0 && j < clip.samples ? clip.data[j] : 0;
            }
        }

        public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("[audio] " + name + " plays " + oneShot.name + " once"); }

        void Update()
        {
            if (playing && !loop && clip != null && clip.samples > 0 && Time.time - startedAt >= (float)clip.samples / clip.frequency)
                Stop();
        }
    }

    // No microphone is here: there are no devices.
    public static class Microphone
    {
        public static string[] devices { get { return new string[0]; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) { return null; }
        public static void End(string deviceName) { }
        public static bool IsRecording(string deviceName) { return false; }
        public static int GetPosition(string deviceName) { return 0; }

        internal static void Advance() { }
    }
}
