/*
 * Loads the saved music and sound-effect volumes from PlayerPrefs into two sliders, applies them
 * to SoundManager, and writes them back when the panel closes. Start registers the static Instance
 * and then deactivates the object. Show reloads the saved values and plays the transition in.
 * While the panel is open, the slider callbacks change the live volume only. Close saves both
 * values and returns to whichever of the map menu or the pause menu exists.
 */
using UnityEngine;
using UnityEngine.UI;
using EVROVIA.TD;

public class OptionScript : MonoBehaviour
{
    public static OptionScript Instance;
    public TransitionalObject mainTransition;
    public Slider musicVolumeSlider, soundEffectsVolumeSlider;
    private const string PPKeyOptionMusicVol = "Option.MusicVolumn";
    private const string PPKeyOptionSoundVol = "Option.SoundVolumn";
    private string percent = "%"; 
    void Start()
    {
        // When nothing has been saved yet, the slider's maximum is the default, so a first run
        // starts at full volume.
        musicVolumeSlider.value = PlayerPrefs.GetFloat(PPKeyOptionMusicVol, musicVolumeSlider.maxValue);
        soundEffectsVolumeSlider.value = PlayerPrefs.GetFloat(PPKeyOptionSoundVol, soundEffectsVolumeSlider.maxValue);
        SoundManager.Instance.SetMusicVolume(musicVolumeSlider.value);
        SoundManager.Instance.SetSfxVolume(soundEffectsVolumeSlider.value);
        // Instance is assigned only here, after the volumes are applied, so anything reading it
        // before this Start runs gets null.
        Instance = this;
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
		// Re-reading the saved values puts the sliders back at their last saved positions each
		// time the panel opens.
		musicVolumeSlider.value = PlayerPrefs.GetFloat(PPKeyOptionMusicVol, musicVolumeSlider.maxValue);
		soundEffectsVolumeSlider.value = PlayerPrefs.GetFloat(PPKeyOptionSoundVol, soundEffectsVolumeSlider.maxValue);
        transform.localPosition = Vector3.zero;
        mainTransition.TriggerTransition();
        EventManager.GetViewHandler(0).Setting();
    }

    public void Close()
    {
		// Persisting happens only here; SetMusicVolume and SetSoundEffectsVolume change the
		// running volume without saving it.
		PlayerPrefs.SetFloat(PPKeyOptionMusicVol, musicVolumeSlider.value);
		PlayerPrefs.SetFloat(PPKeyOptionSoundVol, soundEffectsVolumeSlider.value);
        PlayerPrefs.Save();
        SoundManager.Instance.PlayNormalClick();
        mainTransition.TriggerFadeOut();
        
        // Each target is shown only if its singleton exists, so the same panel can close back to
        // the main menu or to the in-game pause menu.
        if(MenuController.instance != null)
            MenuController.instance.ShowMaps();
        
        if(TDTK.UIPauseMenu.instance != null)
            TDTK.UIPauseMenu.Show();
    }
	
	public void EnableButtonPresses(){

	}

    /// <summary>
    /// Slider change callback; it reads the slider's current value rather than taking an argument.
    /// </summary>
    public void SetMusicVolume()
    {
        SoundManager.Instance.SetMusicVolume(musicVolumeSlider.value);
 
    }

    public void SetSoundEffectsVolume()
    {
        SoundManager.Instance.SetSfxVolume(soundEffectsVolumeSlider.value);
    }
}
