using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Music and sound effects with the player's on/off switches (kept in PlayerPrefs). The sounds
    /// themselves are art and do not ship, so playing one is silent.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private const string KEY_MUSIC = "music_status";
        private const string KEY_SOUND = "sound_status";

        public static AudioManager Instance;

        /// <summary>The background music playing (when MusicStatus is on), or null after StopMusic.</summary>
        private MusicType? music;

        private void Awake()
        {
            Instance = this;
        }

        public bool MusicStatus
        {
            get { return PlayerPrefs.GetInt(KEY_MUSIC, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(KEY_MUSIC, value ? 1 : 0);
                if (value && music.HasValue)
                {
                    Debug.Log("Music: " + music.Value);
                }
            }
        }

        public bool SoundStatus
        {
            get { return PlayerPrefs.GetInt(KEY_SOUND, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(KEY_SOUND, value ? 1 : 0);
            }
        }

        /// <summary>A sound effect (muted by SoundStatus); the sounds do not ship, so none plays.</summary>
        public void PlayTone(ToneType tone)
        {
        }

        /// <summary>Background music, looping while MusicStatus is on; logged, as the music does not ship.</summary>
        public void PlayMusic(MusicType type)
        {
            music = type;
            if (MusicStatus)
            {
                Debug.Log("Music: " + type);
            }
        }

        public void StopMusic()
        {
            music = null;
        }
    }
}
