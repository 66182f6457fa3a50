// Stand-in for UnityEngine (Unity engine): AudioClip and AudioSource (a sound starting is said through Engine.Say).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;

        bool playing;
        float start;

        /// <summary>
        /// Pitch is ignored: the clip ends after its length in game time at any pitch, while in
        /// Unity a higher pitch ends it sooner.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time < start + clip.length);

        public float time
        {
            get => playing ? Time.time - start : 0f;
            set => start = Time.time - value;
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            start = Time.time;
            Engine.Say("sound: " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                Engine.Say("sound: " + oneShot.name);
            }
        }

        public void Stop() => playing = false;

        public void Pause() => playing = false;

        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }
    }
}
