/*
 * Keeps one persistent object whose AudioSources play the game's sounds. Each named clip from
 * clips gets its own source, made on first use and cached by name, so a looping sound can later be
 * stopped by that name. A separate looping theme source plays a bonus game's music and also plays
 * one-shot clips. Every static method goes through instance, so Awake must have run before any of
 * them is called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Persistent sound manager: plays its named clips, each on its own source so it can be
    /// stopped by name, and a bonus game's theme.
    /// </summary>
    public class SoundController : MonoBehaviour
    {
        public static SoundController instance { get; private set; }

        public List<AudioClip> clips = new List<AudioClip>();

        private readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
        private AudioSource theme;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            theme = gameObject.AddComponent<AudioSource>();
            theme.loop = true;
        }

        private AudioSource Source(string name)
        {
            if (!sources.TryGetValue(name, out var source))
            {
                source = gameObject.AddComponent<AudioSource>();
                // First throws when no clip in clips has that name, and the new source is then
                // never added to the dictionary.
                source.clip = clips.First(c => c.name == name);
                sources.Add(name, source);
            }

            return source;
        }

        public static void Play(string name, bool loop = false)
        {
            var source = instance.Source(name);
            source.loop = loop;
            source.Play();
        }

        public static void Play(AudioClip clip)
        {
            // A null clip is skipped, and the one-shot plays over the theme's looping clip without
            // stopping it.
            if (clip != null)
                instance.theme.PlayOneShot(clip);
        }

        public static void PlayOneShot(string name)
        {
            var source = instance.Source(name);
            // A one-shot overlaps whatever the source already plays and leaves its loop flag
            // alone.
            source.PlayOneShot(source.clip);
        }

        public static void Stop(string name)
        {
            // Stopping a name that was never played still creates its source first, and it throws
            // as Source does when no clip has that name.
            instance.Source(name).Stop();
        }

        public static void AllStop()
        {
            // Only sources already made by name are stopped; the theme source keeps playing.
            foreach (var source in instance.sources.Values)
                source.Stop();
        }

        public static void Click()
        {
            Play("click");
        }

        public static void PlayTheme(AudioClip clip)
        {
            instance.theme.clip = clip;
            instance.theme.Play();
        }

        public static void StopTheme()
        {
            instance.theme.Stop();
        }
    }
}
