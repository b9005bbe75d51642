/*
 * Toggle button for music or sound effects. Start shows the on or off icon from the current
 * GameSettings flag; each click calls the matching toggle, uses its returned state to swap the
 * icons, and plays the click sound if effects are on.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
    public enum Mode { music, sfx }
    public Mode action;

    public GameObject onState;
    public GameObject offState;

    GameSettings gameSettings;

    // Use this for initialization
    void Start()
    {
        gameSettings = GameObject.Find("GAME SETTINGS").GetComponent<GameSettings>();

        // The icon shows the current sound setting.
        bool state = action == Mode.music ? GameSettings.musicOn : GameSettings.sfxOn;
        onState.SetActive(state);
        offState.SetActive(!state);
    }

    void OnClick()
    {
        SetSound();
    }

    void SetSound()
    {
        // Defaults to true, so an action with no matching case shows the on icon.
        bool state = true;
        switch (action.ToString())
        {
            case "music":
                state = gameSettings.MusicToggle();
                break;
            case "sfx":
                state = gameSettings.SfxToggle();
                break;
        }

        // Checked after the toggle, so switching effects off is silent and switching them on plays
        // the click.
        if (GameSettings.sfxOn)
        {
            gameSettings.sfxButton.Play();
        }
        Debug.Log(state);
        
        if (state)
        {
            onState.SetActive(true);
            offState.SetActive(false);
        }
        else
        {
            onState.SetActive(false);
            offState.SetActive(true);
        }
    }
}
