// Stands in for Plugin.SimpleAudioPlayer: a player whose sound is a line on the screen log.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool IsPlaying { get; }
        bool Loop { get; set; }
        bool Load(string fileName);
        void Play();
        void Stop();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer CreateSimpleAudioPlayer()
        {
            return new SimpleAudioPlayerImplementation();
        }
    }

    public class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        string sound;

        /// <summary>
        /// True from Play until Stop or the next Load. The device has no clip lengths, so a sound
        /// that does not loop also counts as playing until then.
        /// </summary>
        public bool IsPlaying { get; private set; }

        public bool Loop { get; set; }

        /// <summary>Replaces (and stops) the current sound; false for no name.</summary>
        public bool Load(string fileName)
        {
            Stop();
            sound = string.IsNullOrEmpty(fileName) ? null : fileName;
            return sound != null;
        }

        public void Play()
        {
            if (sound == null)
                return;
            Console.WriteLine("[log] sound: " + sound + (Loop ? " (loop)" : ""));
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }
    }
}
