// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource, Microphone), which can't be had
// here. Own code, written from the game's calls; a source prints what starts and stops, and with
// SPEAKER_WAV set, what it played of a clip with samples is written there when it stops.
using System;
using System.IO;
using System.Text;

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
            string speaker = Environment.GetEnvironmentVariable("SPEAKER_WAV");
            if (speaker != null && clip != null && clip.samples > 0)
                Wav.Write(speaker, clip.data, Math.Min((int)(time * clip.frequency), clip.samples), clip.frequency);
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

    // A microphone fed by the WAV file (16-bit PCM) that MIC_WAV names: one device while it is set,
    // none without it. The file is the room's sound from the first Start on, silence after its
    // end; a clip that Start returns fills with it as simulated time passes, wrapping when looping.
    public static class Microphone
    {
        static string loadedPath;
        static float[] input;
        static int inputRate;
        static float origin = -1;
        static AudioClip recording;
        static bool looping;
        static float startedAt;
        static int written;

        public static string[] devices { get { return Environment.GetEnvironmentVariable("MIC_WAV") == null ? new string[0] : new[] { "Microphone" }; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            string path = Environment.GetEnvironmentVariable("MIC_WAV");
            if (path != loadedPath)
            {
                loadedPath = path;
                input = Wav.Read(path, out inputRate);
                origin = -1;
            }
            if (origin < 0) origin = Time.time;
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            looping = loop;
            startedAt = Time.time;
            written = 0;
            return recording;
        }

        public static void End(string deviceName) { recording = null; }
        public static bool IsRecording(string deviceName) { return recording != null; }
        public static int GetPosition(string deviceName) { return recording == null ? 0 : written % recording.samples; }

        // Called every frame: writes what the room sounded like up to now.
        internal static void Advance()
        {
            if (recording == null) return;
            int now = (int)((Time.time - startedAt) * recording.frequency);
            for (; written < now; written++)
            {
                if (!looping && written == recording.samples)
                {
                    recording = null;
                    return;
                }
                int j = (int)((startedAt - origin + (double)written / recording.frequency) * inputRate);
                recording.data[written % recording.samples] = j < input.Length ? input[j] : 0;
            }
        }
    }

    // 16-bit PCM WAV files, mono on writing, the first channel on reading; chunks are padded to even sizes.
    public static class Wav
    {
        internal static float[] Read(string path, out int rate)
        {
            byte[] b = File.ReadAllBytes(path);
            int channels = 1;
            rate = 44100;
            for (int i = 12; i + 8 <= b.Length; i += 8 + (BitConverter.ToInt32(b, i + 4) + 1 & ~1))
            {
                string chunk = Encoding.ASCII.GetString(b, i, 4);
                if (chunk == "fmt ")
                {
                    channels = BitConverter.ToInt16(b, i + 10);
                    rate = BitConverter.ToInt32(b, i + 12);
                }
                else if (chunk == "data")
                {
                    int count = Math.Min(BitConverter.ToInt32(b, i + 4), b.Length - i - 8) / (2 * channels);
                    var samples = new float[count];
                    for (int k = 0; k < count; k++) samples[k] = BitConverter.ToInt16(b, i + 8 + k * 2 * channels) / 32768f;
                    return samples;
                }
            }
            return new float[0];
        }

        public static void Write(string path, float[] samples, int count, int rate)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                w.Write(36 + count * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(rate);
                w.Write(rate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(count * 2);
                for (int k = 0; k < count; k++) w.Write((short)(Math.Clamp(samples[k], -1f, 1f) * 32767));
            }
        }
    }
}
