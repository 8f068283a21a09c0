// Engine stand-in (UnityEngine): the microphone, a plain stand-in: one device, recording gives a silent clip of the requested length.
namespace UnityEngine
{
    public static class Microphone
    {
        static bool recording;
        static bool looping;
        static float startedAt;
        static float seconds;

        /// <summary>一个默认的麦克风.</summary>
        public static string[] devices { get { return new[] { "Microphone" }; } }

        /// <summary>开始录音: 片段一开始就是要的长度 (静音); 不循环时录满就停.</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = true;
            looping = loop;
            startedAt = Time.time;
            seconds = lengthSec;
            return AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
        }

        public static void End(string deviceName) { recording = false; }

        public static bool IsRecording(string deviceName)
        {
            return recording && (looping || Time.time - startedAt < seconds);
        }

        internal static void Reset() { recording = false; }
    }
}
