/*
 * Plays the menu's button sounds and sets its volumes over two audio sources. Every click and
 * toggle clip goes out through PlayOneShot on the effects source, so overlapping clicks do not cut
 * each other off. Each volume setter changes only its own source. Awake publishes the component
 * through the static Instance field, and the last SoundManager to wake replaces any earlier one.
 */
using UnityEngine;

namespace EVROVIA.TD
{
    /// <summary>
    /// Menu sounds: button clips play on the effects source; the settings set each source's volume.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance;
        public AudioSource music;
        public AudioSource effects;
        public AudioClip click;
        public AudioClip cancel;
        public AudioClip toggleOn;
        public AudioClip toggleOff;

        protected void Awake()
        {
            Instance = this;
        }

        public void PlayNormalClick()
        {
            effects.PlayOneShot(click);
        }

        public void PlayCancelClick()
        {
            effects.PlayOneShot(cancel);
        }

        public void PlayToggle(bool isOn)
        {
            effects.PlayOneShot(isOn ? toggleOn : toggleOff);
        }

        public void SetMusicVolume(float volume)
        {
            music.volume = volume;
        }

        public void SetSfxVolume(float volume)
        {
            effects.volume = volume;
        }
    }
}
