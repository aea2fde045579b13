/*
 * Drives a crow enemy that patrols sideways and turns around when a raycast finds a blocking
 * object ahead. It loses hit points to balls until none are left. Init must run first to set the
 * manager, the hit points and a full-width bar. Move slides it vertically by rows over 0.1 s, and
 * falling below the manager's dead line minus 10 kills it at once. Every removal goes through
 * Remove, which hands the crow to the manager or destroys it when no manager is set.
 */
using UnityEngine;
using System.Collections;

public class Crow : MonoBehaviour 
{
	[Header("Object Setting")]
	public SpriteRenderer spriteRenderer;

	public LayerMask blockingLayer;

	[Header("HP Setting")]
	public RectTransform background;

	public RectTransform foreground;

	[Header("Sound Setting")]
	public AudioClip newClip;

	public AudioClip crashClip;


	public float speed = 1.0f;

	private BrickManager manager;

	private int hp = 1;

	private int maxHP = 1;

	private bool isFlip;

	private Vector3 currentPosition;

	public void Init(BrickManager _manager, int _hp)
	{
		if(manager == null || manager != _manager)
		{
			manager = _manager;
		}

		hp = _hp;

		maxHP = hp;

		if(background != null && foreground != null)
		{
			foreground.sizeDelta = background.sizeDelta;
		}

		if(newClip != null)
		{
			SoundManager.Instance.PlaySound(newClip, 0.2f, true);
		}
	}

	public int GetHP()
	{
		return hp;
	}

	void FixedUpdate () {
		Action();
	}

	void Action()
	{
		// Casts 7 units in the facing direction (left while isFlip is false); any hit on
		// blockingLayer reverses the crow before this step's movement.
		if(Physics2D.Raycast(transform.position, (isFlip ? 1 : -1) * Vector3.right, 7, blockingLayer).transform != null)
		{
			isFlip = !isFlip;

			if(spriteRenderer != null)
			{
				spriteRenderer.flipX = isFlip;
			}
		}

		currentPosition = transform.position;

		// Moves speed units per second, e.g. speed 1 with a 0.02 s fixed step adds 0.02 to x per
		// call.
		currentPosition.x += (isFlip ? 1 : -1) * Time.fixedDeltaTime * speed;

		transform.position = currentPosition;
	}

	public void Move(int row)
	{
		if(gameObject.activeSelf)
		{
			StartCoroutine("MoveAsync", row);
		}
	}

	IEnumerator MoveAsync(int row)
	{
		float runningTime = 0f;

		float percentage = 0f;

		float time = 0.1f;

		Vector3 position = transform.position;

		Vector3 endPosition = position;

		while (percentage < 1f)
		{
			runningTime += Time.deltaTime;

			percentage = runningTime / time;

			float t = Mathf.Lerp(0f, 1f, percentage);

			endPosition.x = transform.position.x;

			if(row <= 0)
			{
				// A row of 0 or less drops 30 units; a positive row rises 30 units per row, e.g.
				// row 2 lifts 60.
				endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.down * 30, Mathf.Clamp(t, 0f, 1f));
			}
			else
			{
				endPosition = position + Vector3.Lerp(Vector3.zero, Vector3.up * (30 * row), Mathf.Clamp(t, 0f, 1f));
			}
			
			transform.position = endPosition;

			if(manager != null)
			{
				if (transform.position.y < manager.DeadLine() - 10)
				{
					hp = 0;

					if(crashClip != null)
					{
						SoundManager.Instance.PlaySound(crashClip, 0.5f, true);
					}

					Remove();

					break;
				}
			}

			yield return new WaitForEndOfFrame();
		}
	}

	public void DamageAll()
	{
		Damage(hp);
	}

	public void Damage(int power)
	{
		hp -= power;

		if(hp <= 0)
		{
			Remove();
		}
		else if(background != null && foreground != null)
		{
			Vector2 size = background.sizeDelta;
			// The bar width scales with remaining HP: 3 of 5 HP on a 100-wide background gives 60.
			size.x = (float) hp / maxHP * background.sizeDelta.x;
		    foreground.sizeDelta = size;
		}
	}

	void OnCollisionExit2D(Collision2D col)
	{
		if(col.transform.tag.Equals("Ball"))
		{
			Ball ball = col.transform.GetComponent<Ball>();

			int damage = 1;

			if(ball != null)
			{
				damage = ball.GetDamage();
			}

			Damage(damage);
		}
		
		// The crash sound plays on every collision exit, not only on ball hits.
		if(crashClip != null)
		{
			SoundManager.Instance.PlaySound(crashClip, 0.5f, true);
		}
	}

	void Remove()
	{
		if(manager != null)
		{
			manager.RemoveCrow(this);
		}
		else
		{
			Destroy(gameObject);
		}		
	}
}
