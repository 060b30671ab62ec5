/*
 * A settings panel whose music and sound sliders work as on/off switches stored in GameData.
 */
using UnityEngine;

public class SettingPanelUI : MonoBehaviour
{
    public UISlider musicSlider;
    public UISlider soundSlider;
    public UISprite musicIcon;
    public UISprite soundIcon;

    private void OnEnable() {
        Debug.Log("GameData.MusicOn = " + GameData.MusicOn +"            GameData.SoundOn = "+ GameData.SoundOn);
        // Each time the panel opens, the sliders are set to 0 or 1 from the stored flags.
        musicSlider.value = GameData.MusicOn ? 1 : 0;
        soundSlider.value = GameData.SoundOn ? 1 : 0;
    }

    public void OnMusicStatusChange(float value)
    {
        // Any value above 0 counts as on; the flag is set before ToggleMusic is called.
        musicIcon.spriteName = value > 0 ? "Music-Icon" : "Music-Off-Icon";
        
        GameData.MusicOn = value > 0? true : false;
        AudioManager.main.ToggleMusic();
    }
    public void OnSoundStatusChange(float value)
    {
        soundIcon.spriteName = value > 0 ? "SoundOn" : "SoundOff";

        // Only the flag and the icon change; no audio call is made here.
        GameData.SoundOn = value > 0? true : false;
    }
}
