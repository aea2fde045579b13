/*
 * Runs a rocket sweep. Show activates it, which enables its particle children, and plays its
 * sound. While active, any brick or crow it collides with loses all hit points, and bonus and
 * thunder triggers it touches are removed. CompleteRocket waits for every particle system to stop,
 * then notifies the StageManager and deactivates, which disables the particles again.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour 
{
	public ParticleSystem[] particles;

	public AudioClip clip;

	private StageManager stageManager;

	void OnEnable()
	{
		if(particles != null)
		{
			for(int i = 0; i < particles.Length; i++)
			{
				particles[i].gameObject.SetActive(true);
			}
		}
	}

	void OnDisable()
	{
		if(particles != null)
		{
			for(int i = 0; i < particles.Length; i++)
			{
				particles[i].gameObject.SetActive(false);
			}
		}
	}

	public void Show(StageManager manager)
	{
		stageManager = manager;

		gameObject.SetActive(true);

		if(clip != null)
		{
			SoundManager.Instance.PlaySound(clip, 0.4f, true);
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.gameObject.tag.Equals("Brick"))
		{
			Brick brick = col.gameObject.GetComponent<Brick>();

			brick.DamageAll();
		}
		else if(col.gameObject.tag.Equals("Crow"))
		{
			Crow crow = col.gameObject.GetComponent<Crow>();

			crow.DamageAll();
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag.Equals("Bonus"))
		{
			Bonus bonus = col.gameObject.GetComponent<Bonus>();

			bonus.Remove();
		}
		else if(col.tag.Equals("Thunder"))
		{
			Thunder thunder = col.gameObject.GetComponent<Thunder>();

			thunder.Remove();
		}
	}

	public void CompleteRocket()
	{
		StartCoroutine("CheckState");
	}

	IEnumerator CheckState()
	{
		if(particles != null)
		{
			for(int i = 0; i < particles.Length; i++)
			{
				// Waits on each system in turn, so the loop ends only after the last one still
				// playing stops.
				while(particles[i].isPlaying)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}

		if(stageManager != null)
		{
			stageManager.EndRocket();
		}

		gameObject.SetActive(false);
	}
}
