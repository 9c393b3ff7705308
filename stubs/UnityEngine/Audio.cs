// Stand-in for Unity's AudioSource and AudioClip, not the engine: playing sources advance their time each frame, nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int _Samples;
        int _Frequency;

        public float length
        {
            get { return (float)_Samples / _Frequency; }
        }

        /// <summary>
        /// In this stub, channels and stream are ignored and no sample data is kept, while Unity's
        /// clip keeps its channel count.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _Samples = lengthSamples, _Frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        [field: SerializeField]
        public AudioClip clip { get; set; }

        [SerializeField]
        float _Volume = 1f;

        public float volume
        {
            get { return _Volume; }
            set { _Volume = Mathf.Clamp01(value); }
        }

        public float time { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying) return;
            time += deltaTime;
            if (time < clip.length) return;
            time = 0f;
            isPlaying = false;
        }
    }
}
