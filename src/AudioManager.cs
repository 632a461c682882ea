using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace EscapeHellPrison2
{
    /// <summary>
    /// Loads the game's sounds once and plays them by name. Each sound has one instance, so a
    /// sound that is still playing is not restarted. Music is one looping instance at a time.
    /// </summary>
    static class AudioManager
    {
        static readonly string[] soundNames = {
            "Drum", "HitMetal", "HitWood", "NewHighScore", "Shuriken", "WaterBell", "aircut",
            "cratebreak", "gong", "man-dying", "punchesandslaps",
            "PlayerFalling", "exitreached", "sci_fi_horror_sndtrk_01" };

        static Dictionary<string, SoundEffectInstance> sounds = new Dictionary<string, SoundEffectInstance>();
        static SoundEffectInstance music;
        static float musicVolume = 1.0f;

        public static void Initialize(Game game)
        {
            if (sounds.Count > 0)
                return;
            foreach (string name in soundNames)
                sounds[name] = game.Content.Load<SoundEffect>("Sounds/" + name).CreateInstance();
        }

        public static void PlaySound(string name)
        {
            PlaySound(name, false, 1.0f);
        }

        public static void PlaySound(string name, bool isLooped, float volume)
        {
            SoundEffectInstance sound = sounds[name];
            if (sound.State == SoundState.Playing)
                return;
            sound.IsLooped = isLooped;
            sound.Volume = volume;
            sound.Play();
        }

        public static void StopSound(string name)
        {
            sounds[name].Stop();
        }

        /// <summary>
        /// Plays a piece at the volume of the last PlayMusic(name, volume).
        /// </summary>
        public static void PlayMusic(string name, bool isLooped)
        {
            if (music != null)
                music.Stop();
            music = sounds[name];
            music.IsLooped = isLooped;
            music.Volume = musicVolume;
            music.Play();
        }

        public static void PlayMusic(string name, float volume)
        {
            musicVolume = volume;
            PlayMusic(name, true);
        }
    }
}
