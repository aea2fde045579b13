/*
 * Plays the particle on each enable, waits until it stops, then hands itself back to the manager
 * set by Init.
 */
using UnityEngine;
using System.Collections;

public class BrickParticle : MonoBehaviour {

	public ParticleSystem particle;
	
	private ParticleManager manager;
	
	void OnEnable()
	{
		if(particle != null)
		{
			particle.Play();

			StartCoroutine("CheckParticle");
		}
	}

	public void Init(ParticleManager _manager)
	{
		manager = _manager;
	}

	IEnumerator CheckParticle()
	{
		while(particle.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		// Without Init, no manager is told it finished.
		if(manager != null)
		{
			manager.RemoveBrickParticle(this);
		}
	}
}
