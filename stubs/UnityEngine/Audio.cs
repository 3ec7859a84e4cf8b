// Stand-in for the Unity engine (not Unity's code): audio sources and the mixer. There is no sound
// device: each play of an unmuted source is written to the output as one line ("sound dig2").
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1;
        public AudioMixerGroup outputAudioMixerGroup;
        [NonSerialized] bool playing;
        [NonSerialized] float end;

        // Audio runs in real time, so a clip ends after its length of unscaled time.
        public bool isPlaying { get { return playing && (loop || Time.unscaledTime < end); } }

        public void Play()
        {
            playing = true;
            end = Time.unscaledTime + (clip == null ? 0 : clip.length);
            Write(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            playing = true;
            end = Math.Max(end, Time.unscaledTime + clip.length);
            Write(clip);
        }

        public void Stop() { playing = false; }

        void Write(AudioClip played)
        {
            if (played != null && !mute)
                Console.WriteLine("sound " + played.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        AudioMixerGroup[] groups;
        Dictionary<string, float> values = new Dictionary<string, float>();

        // Made by the host with its group names.
        public AudioMixer(params string[] groupNames)
        {
            groups = Array.ConvertAll(groupNames, n => new AudioMixerGroup { name = n });
        }

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return Array.FindAll(groups, g => g.name.Contains(subPath));
        }
    }
}
