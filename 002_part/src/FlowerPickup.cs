/*
 * Handles a pickup touched by the player or an enemy. Contacts are ignored within 0.3 seconds of
 * the time ResetTime returns and while the object sits at y -9000 or below. Either touch schedules
 * a respawn and swaps the normal look for a success or fail state. Only the player's touch feeds
 * the timer, score and combo.
 */
using UnityEngine;

public class FlowerPickup : CollectableItem
{
	public float addToScore = 500;

	void OnTriggerEnter (Collider hit)
	{
	    
		if (Time.time - ResetTime () > 0.3f) {
			if (transform.position.y > -9000)
			{
				if (hit.tag == "Player")
				{
                    GetCollectableItems().CollectedIndex = 0;

					// A RespawnOverride on the object supplies its own delay in place of the
					// shared one.
					if (GetComponent<RespawnOverride>())
					{
						GetCollectableItems().Respawn(gameObject, GetComponent<RespawnOverride>().respawnDelay);
					}
					else
					{
						GetCollectableItems().Respawn(gameObject, GetCollectableItems().respawnDelay);
					}

                    normalState.SetActive(false);
                    hitSuccessState.SetActive(true);

                    if (sfxSuccess != null && GameSettings.sfxOn)
				    {
				        sfxSuccess.Play();
				    }

				    GetGameSettings().AddTime();
					GetGameSettings().AddScore(true, addToScore);
                    GetCollectableItems().ComboAnimation();

				}

				if (hit.tag == "Enemy")
				{
					if (GetComponent<RespawnOverride>())
					{
						GetCollectableItems().Respawn(gameObject, GetComponent<RespawnOverride>().respawnDelay);
					}
					else
					{
						GetCollectableItems().Respawn(gameObject, GetCollectableItems().respawnDelay);
					}

                    normalState.SetActive(false);
                    hitFailState.SetActive(true);

                    if (sfxFail != null && GameSettings.sfxOn)
				    {
				        sfxFail.Play();
				    }
				}
			}
		}
	}
}
