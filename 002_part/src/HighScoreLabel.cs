/*
 * Holds the label where GameSettings shows the saved high score.
 */
using UnityEngine;

public class HighScoreLabel : MonoBehaviour
{
	public UILabel score;
}
