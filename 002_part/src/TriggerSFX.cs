/*
 * Plays a sound when a collider with the given tag enters this trigger, if effects are on and more
 * than 0.1 s have passed since the level loaded.
 */
using UnityEngine;

public class TriggerSFX : MonoBehaviour
{
    public AudioSource audioSource;
    public string tag = "Player";

    void OnTriggerEnter(Collider other)
    {
        // If no source was assigned, it falls back to the AudioSource on this object.
        if (audioSource == null)
        {
            audioSource = audio;
        }

        if (other.tag == tag)
        {
            if (GameSettings.sfxOn && Time.timeSinceLevelLoad > 0.1f)
            {
                Debug.Log("level load Time " + Time.timeSinceLevelLoad);
                audioSource.Play();
            }
        }
    }
}
