/*
 * Steers a touch-driven rigidbody toward the world point under the touch and keeps the main camera
 * trailing it. Update turns touches into forceOn and spots double taps. FixedUpdate turns the body
 * toward fishDir with torque and pushes it along its up axis, and LateUpdate eases the camera
 * after it. Coroutines override the shared fields currentPositionSpeed, currentRotationSpeed and
 * currentCameraSpeed for a time, then ease them back to the base values. Start must look up the
 * child collider before it calls Reset, which uses it.
 */
using System.Collections;

using UnityEngine;

public class FishController : MonoBehaviour
{
	public Transform mainCamera;
	public GameObject boostAnimation, shockAnimation, comboAnimation;
	public AudioSource sfxBoost;

	private GameSettings gameSettings;
	private Animator[] animators;

    public float cameraDistance = 10;
	public float cameraSpeed = 1, fishPositionSpeed = 1, fishRotationSpeed = 5;
	public float speedBurstSpeed = 200, speedBurstCameraSpeed = 1.5f, speedBurstTurnDamping = 0.5f, speedBurstHoldTime = 1, speedBurstFadeTime = 1;

	private Vector3 movePosition, fishPos;
	private Vector3 fishDir = Vector3.up;

	private bool forceOn;
    private float currentPositionSpeed, currentRotationSpeed, currentCameraSpeed;
	
	private float doubleClickStart = -1;
    private bool speedBurstOn;

	private int backgroundLayer = 1 << 8;

    private Collider childCollider;

	Vector3 prevCameraPos = Vector3.zero;
	Vector3 prevTargetPos = Vector3.zero;
	Vector3 velocity = Vector3.zero;

	/// <summary>
	/// Returns the body to the origin at rest and clears the steering state. Speed stays zero until
	/// the first moved touch in FixedUpdate restores it. The child collider is off for half a
	/// second afterwards.
	/// </summary>
	public void Reset ()
	{
		movePosition = Vector3.zero;
		fishPos = Vector3.zero;
		fishDir = Vector3.up;
		forceOn = false;
		doubleClickStart = -1;

		currentPositionSpeed = 0;
		currentRotationSpeed = fishRotationSpeed;
        speedBurstOn = false;

		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		prevCameraPos = mainCamera.position;
		prevTargetPos = transform.position;

        boostAnimation.SetActive(false);
        shockAnimation.SetActive(false);
        comboAnimation.SetActive(false);

        childCollider.enabled = false;
        ColliderEnabled(true,.5f);

    }

	/// <summary>
	/// Sets the child collider's state after delay seconds of scaled time, so a time scale of 0
	/// holds the change back.
	/// </summary>
	public void ColliderEnabled(bool enabled,float delay)
	{
	    StartCoroutine(ColliderEnabledCo(enabled,delay));
	}
    IEnumerator ColliderEnabledCo (bool enabled,float delay)
    {
		yield return new WaitForSeconds (delay);
		childCollider.enabled = enabled;
	}

	void Start ()
	{
		gameSettings = GameObject.Find ("GAME SETTINGS").GetComponent<GameSettings> ();
		animators = GetComponentsInChildren<Animator> ();

		fishPos = transform.position;
		currentCameraSpeed = cameraSpeed;
		boostAnimation.SetActive(false);

	    childCollider = GetComponentInChildren<Collider>();
	    childCollider.isTrigger = true;
        
		Reset ();
	}

	/// <summary>
	/// Ramps speed from zero to fishPositionSpeed over two seconds, since t grows by half the frame
	/// time on each frame.
	/// </summary>
	IEnumerator MovementInit ()
	{
		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / 2f;
			currentPositionSpeed = Mathf.Lerp (0f, fishPositionSpeed, t);
			yield return null;
		}

		currentPositionSpeed = fishPositionSpeed;
	}

	public void ChangeSpeed (float speed, float time)
	{
		StartCoroutine (ChangeSpeedCo (speed, time));
	}

	/// <summary>
	/// Scales the current speed by the factor at once and holds it for time seconds, then eases it
	/// back to fishPositionSpeed over 0.3 seconds. For example, base 1 and factor 3 give 3 during
	/// the hold, then 3 falling to 1. Lerp clamps t, so the last frame lands exactly on the base.
	/// </summary>
	IEnumerator ChangeSpeedCo (float speed, float time)
	{
		currentPositionSpeed *= speed;
		float startSpeed = currentPositionSpeed;
		yield return new WaitForSeconds (time);

		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / 0.3f;
			currentPositionSpeed = Mathf.Lerp (startSpeed, fishPositionSpeed, t);
			yield return null;
		}
	}

	public void SetFishPos(Vector3 _fishPos)
	{
		fishPos = _fishPos;
	}

	void OnTriggerEnter (Collider hit)
	{
	    // Reacts only while a round runs.
	    if (hit.tag == "Enemy"&&GameSettings.IsPlaying) {
			Debug.Log (GameSettings.GetTime ());
			// Stopping by name first restarts the shock, so a second hit gives a fresh two
			// seconds.
			StopCoroutine ("EnemyHit");
			StartCoroutine ("EnemyHit");
		}
	}
    public void ComboAnimation()
    {
        if (GameSettings.IsPlaying)
        {
			StopCoroutine("ComboAnimationCo");
			StartCoroutine("ComboAnimationCo");
        }
    }
    IEnumerator ComboAnimationCo()
    {
        comboAnimation.SetActive(true);   
        ParticleSystem[] particleEffects = comboAnimation.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleEffect in particleEffects)
        {
            particleEffect.Play();
        }    
        yield return new WaitForSeconds(.5f);   
        foreach (ParticleSystem particleEffect in particleEffects)
        {
            particleEffect.Stop();
        }
    }
    IEnumerator EnemyHit ()
	{	
		// Deactivating, then waiting a frame before reactivating, lets the shock object start over
		// even while it is still shown.
		shockAnimation.SetActive (false);
		yield return null;

		shockAnimation.SetActive (true);
		yield return new WaitForSeconds (2);
		shockAnimation.SetActive (false);
	}

	IEnumerator SpeedBurst ()
	{
        speedBurstOn = true;
		boostAnimation.SetActive (true);
		sfxBoost.Play ();

		currentPositionSpeed = speedBurstSpeed;
		currentRotationSpeed = fishRotationSpeed * speedBurstTurnDamping;
		currentCameraSpeed = speedBurstCameraSpeed;

		foreach (var animator in animators) {
			// Animators speed up by the same ratio as movement, 200 with the defaults, and are
			// divided back after the hold.
			animator.speed *= speedBurstSpeed / fishPositionSpeed;
		}

		yield return new WaitForSeconds (speedBurstHoldTime);

		foreach (var animator in animators) {
			animator.speed /= speedBurstSpeed / fishPositionSpeed;
		}

		float t = 0f;
		while (t < 1f) {
			t += Time.deltaTime / speedBurstFadeTime;
			currentPositionSpeed = Mathf.Lerp (speedBurstSpeed, fishPositionSpeed, t);
			currentCameraSpeed = Mathf.Lerp (speedBurstCameraSpeed, cameraSpeed, t);
			currentRotationSpeed = Mathf.Lerp (fishRotationSpeed * speedBurstTurnDamping, fishRotationSpeed, t);
			yield return null;
		}

		currentPositionSpeed = fishPositionSpeed;
		currentCameraSpeed = cameraSpeed;
		boostAnimation.SetActive (false);

		// speedBurstOn stays set 0.2 seconds past the fade, so Update cannot start another burst
		// in that time.
		yield return new WaitForSeconds (0.2f);
		speedBurstOn = false;

	}

	void FixedUpdate ()
	{
		if (forceOn) {
			Vector3 inputCoords = Input.GetTouch (0).position;
			if (movePosition != inputCoords) {
				// After Reset the speed is zero, so the first moved touch restores the base speed.
				if (currentPositionSpeed == 0) {
					currentPositionSpeed = fishPositionSpeed;
				}

				movePosition = inputCoords;
				fishPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
				fishPos.z = 0;

				// fishDir changes only when the target is more than one unit away, so a touch
				// right on the fish keeps its heading.
				if ((fishPos - transform.position).magnitude > 1F) {
					fishDir = (fishPos - transform.position).normalized;
				}
			}
		}

		
		var aSigned = Utilities.AngleSigned (transform.up, fishDir, mainCamera.forward);
		
		// Heading errors under 2 count as aligned, so no torque is applied.
		if (Mathf.Abs (aSigned) < 2) {
			aSigned = 0;
		}

		rigidbody.AddTorque (Vector3.forward * aSigned * currentRotationSpeed);
		
		// Thrust falls as the heading error grows: 0 gives full force, 90 gives half and 180 gives
		// none.
		var multiplier = 1 - Mathf.Abs(aSigned) / 180;

		rigidbody.AddForce (transform.up * multiplier * currentPositionSpeed);
	}

	void Update ()
	{
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				doubleClickStart = Time.time;
			}

			forceOn = true;
		} else {
			forceOn = false;
		}

		foreach (var t in Input.touches) {
			// A second tap counts only within half a second of the last touch that began. Setting
			// doubleClickStart to 0 keeps the same tap from firing again.
			if (t.tapCount == 2 && !speedBurstOn && Time.time - doubleClickStart < 0.5f) {
				doubleClickStart = 0;
				StartCoroutine ("SpeedBurst");
                
			}
		}

		if (Input.GetKey("escape")) {
			Application.Quit();
		}

	}


    void LateUpdate ()
    {
		
		// On each frame the camera closes deltaTime × currentCameraSpeed of the gap, so 0.02
		// seconds at speed 1 moves it 2% of the way. Its z is then fixed at -10.
		mainCamera.position = Vector3.Lerp(mainCamera.position, transform.position, Time.deltaTime * currentCameraSpeed);

		prevCameraPos = mainCamera.position;
		prevTargetPos = transform.position;

		Vector3 followCamera = mainCamera.position;
		followCamera.z = -10;
		mainCamera.position = followCamera;

        Camera.main.orthographicSize = cameraDistance;
    }

	Vector3 SuperSmoothLerp(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float time, float speed){
		Vector3 f = pastPosition - pastTargetPosition + (targetPosition - pastTargetPosition) / (speed * time);
		return targetPosition - (targetPosition - pastTargetPosition) / (speed * time) + f * Mathf.Exp(-speed * time);
	}
}
