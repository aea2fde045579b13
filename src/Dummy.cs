/*
 * Moves a falling pickup sprite. Init places it at a start point, picks a sprite by type and aims
 * it at bottomPosition. Move slides it down, and Pickup sends it to a given point and, on arrival,
 * returns it to the manager. Starting either motion first stops any running MoveAsync, so only one
 * interpolation drives the transform.
 */
using UnityEngine;
using System.Collections;

public class Dummy : MonoBehaviour 
{
	[Header("Sprite Setting")]
	public SpriteRenderer spriteRenderer;

	public Sprite[] sprites;

	public float bottomPosition = -350;

	private BrickManager manager;

	private bool isMove;

	private Vector3 startPosition;

	private Vector3 endPosition;

	private int dummyType = 0;

	public void Init(BrickManager _manager, Vector3 start, int type = 0)
	{
		if(manager == null)
		{
			manager = _manager;
		}

		dummyType = type;

		if(spriteRenderer != null && sprites != null && sprites.Length > dummyType)
		{
			spriteRenderer.sprite = sprites[dummyType];
		}

		startPosition = start;

		endPosition = Vector3.up * bottomPosition;

		endPosition.x = start.x;

		transform.position = start;

		gameObject.SetActive(true);
	}

	public int GetDummyType()
	{
		return dummyType;
	}

	public void Pickup(Vector3 end)
	{
		if(isMove)
		{
			StopCoroutine("MoveAsync");
		}

		startPosition = transform.position;

		endPosition = end;

		StartCoroutine("MoveAsync", true);
	}

	public void Move()
	{
		if(isMove)
		{
			StopCoroutine("MoveAsync");
		}

		StartCoroutine("MoveAsync", false);
	}

	IEnumerator MoveAsync(bool isPickup)
	{
		isMove = true;

		float runningTime = 0f;

		float percentage = 0f;

		// Fall time scales with distance at 0.5 s per 176 units, so a fall from y = 2 to -350 (352
		// units) takes 1 s; a pickup always takes 0.1 s.
		float time = isPickup ? 0.1f : 0.5f * (Mathf.Abs(transform.position.y - bottomPosition) / 176f);

		while (percentage < 1f)
		{
			runningTime += Time.deltaTime;

			percentage = runningTime / time;

			float t = Mathf.Lerp(0f, 1f, percentage);
			
			transform.position = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp(t, 0f, 1f));

			yield return new WaitForEndOfFrame();
		}

		if(isPickup && manager != null)
		{
			manager.RemoveDummy(this);
		}

		isMove = false;
	}
}
