/*
 * Routes a click to GameSettings according to the button's ButtonMode, then plays the button sound
 * if effects are on. Start looks up the object named "GAME SETTINGS", which must exist before any
 * click. Play and practice show the how-to-play screen on the first ever play, recording the
 * chosen mode, and start the game directly afterwards.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour
{
    public enum ButtonMode { play, pause, menu, options, howToPlay, about, endScreen, playAgain, back, twitter, practice }
    public ButtonMode action;

    GameSettings gameSettings;

    // Use this for initialization
    void Start()
    {
        gameSettings = GameObject.Find("GAME SETTINGS").GetComponent<GameSettings>();
    }

    void OnClick()
    {
        // Matches the enum value's name as a string, so each case label must spell a ButtonMode
        // member exactly; a value with no case, such as a renamed one, does nothing but the click
        // sound.
        switch (action.ToString())
        {
            case "play":
                if (gameSettings.HasPlayedBefore)
                {
                    gameSettings.Play("Normal");
                }
                else
                {
                    // Set before the how-to-play screen opens, so the next press of play starts
                    // the game directly.
                    gameSettings.HasPlayedBefore = true;
                    // Stores the chosen mode on GameSettings before the how-to-play screen opens.
                    gameSettings.gameMode = GameSettings.GameMode.Normal;
                    gameSettings.HowToPlay(true);
                }
                break;
            case "practice":
                if (gameSettings.HasPlayedBefore)
                {
                    gameSettings.Play("Easy");
                }
                else
                {
                    gameSettings.HasPlayedBefore = true;
                    gameSettings.gameMode = GameSettings.GameMode.Easy;
                    gameSettings.HowToPlay(true);
                }
                break;
            case "pause":
                gameSettings.Pause();
                break;
            case "menu":
                gameSettings.MainMenu();
                break;
            case "options":
                gameSettings.Options();
                break;
            case "howToPlay":
                gameSettings.HowToPlay();
                break;
            case "about":
                gameSettings.ScienceBehindGame();
                break;
            case "endScreen":
                gameSettings.EndScreen();
                break;
            case "playAgain":
                // Restarts in the current mode by name, e.g. GameMode.Easy passes "Easy".
                gameSettings.PlayAgain(gameSettings.gameMode.ToString());
                break;
            case "twitter":
                gameSettings.Twitter();
                break;
            case "back":
                gameSettings.CallPreviousScreen();
                break;
        }

        // The click sound plays after whichever action ran, including pause.
        if (GameSettings.sfxOn)
        {
            gameSettings.sfxButton.Play();
        }
    }
}
