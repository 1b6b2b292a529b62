/*
 * Spins the object about its z axis while the component is enabled, using the transform for
 * sprites and the RectTransform otherwise. Disabling clears isRotating, which ends the loop; timer
 * is kept, so the angle resumes where it stopped.
 */
using UnityEngine;
using System.Collections;

public class RotateScript : MonoBehaviour
{
	public bool isRotating;
	public float rotatingSpeed = 5f;

	float timer;
	RectTransform tempRect;

	void OnEnable()
	{
		tempRect = GetComponent<RectTransform>();
		isRotating = true;
		StartCoroutine(RotateTheThing());
	}

	public void StartRotating()
	{
		// Already rotating: the running coroutine goes on, so the speed stays the same.
		if (isRotating)
			return;

		isRotating = true;
		StartCoroutine(RotateTheThing());
	}

	IEnumerator RotateTheThing()
	{		
		while (isRotating)
		{
			// The step is per frame, not per second: speed 5 adds 0.05 degrees each frame.
			timer += 0.01f;

			if (GetComponent<SpriteRenderer>())
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, timer * rotatingSpeed);
			}
			else
			{			
				tempRect.eulerAngles = new Vector3(tempRect.eulerAngles.x, tempRect.eulerAngles.y, timer * rotatingSpeed);
			}

			yield return null;
		}

		yield return null;
	}

	void OnDisable()
	{
		isRotating = false;
	}
}
