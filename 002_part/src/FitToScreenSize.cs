/*
 * Every frame scales the object to cover the main camera's orthographic view.
 */
using UnityEngine;

public class FitToScreenSize : MonoBehaviour
{
    void Update ()
	{
		var orthoSize = Camera.main.orthographicSize * 2 + 1;
		transform.localScale = new Vector3 (orthoSize * Screen.width / Screen.height, orthoSize, 1);
	}
}
