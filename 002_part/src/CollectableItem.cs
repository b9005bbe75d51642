using UnityEngine;

/// <summary>
/// An item of a CollectableItems pool: its normal and hit images, its sounds and the time of its
/// last reset.
/// </summary>
public class CollectableItem : MonoBehaviour
{
    public GameObject normalState;
    public GameObject hitSuccessState;
    public GameObject hitFailState;
    public AudioSource sfxSuccess;
    public AudioSource sfxFail;

    float resetTime;

    public float ResetTime()
    {
        return resetTime;
    }

    public CollectableItems GetCollectableItems()
    {
        return transform.parent.GetComponent<CollectableItems>();
    }

    public GameSettings GetGameSettings()
    {
        return GameObject.Find("GAME SETTINGS").GetComponent<GameSettings>();
    }

    /// <summary>
    /// Sent by the pool after a respawn and by GameSettings.ResetPositions: the item shows as new.
    /// </summary>
    public void Reset()
    {
        resetTime = Time.time;
        normalState.SetActive(true);
        hitSuccessState.SetActive(false);
        hitFailState.SetActive(false);
    }
}
