// Engine stand-in (UnityEngine): AudioClip and AudioSource with playing state, time and clip kept; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        float Elapsed { get { return Time.time - startedAt; } }

        /// <summary>没有片段时不播放; 不循环的片段播完就停.</summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Elapsed < clip.length); } }
        public float time
        {
            get { return !isPlaying ? 0f : loop && clip.length > 0 ? Elapsed % clip.length : Elapsed; }
            set { startedAt = Time.time - value; }
        }
        public void Play() { playing = clip != null; startedAt = Time.time; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause acts like Stop here: isPlaying turns false and time reads 0. Unity keeps the
        /// position so UnPause can resume.
        /// </summary>
        public void Pause() { playing = false; }

        /// <summary>在一点放一个片段: 临时物体, 播完销毁.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip != null ? clip.length : 0f);
        }
    }
}
