/*
 * Keeps one pool for each effect type (brick, gold, iron, crow and thunderbolt), parented under
 * this object. Each Get method returns the first inactive pooled instance, or else instantiates
 * one from the prefab and adds it, so pools only grow. Create methods fetch an instance,
 * initialise it, place it and activate it, and activation starts the effect's own playback. Remove
 * methods only deactivate the instance, which frees it for the next Get.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour 
{
	public BrickParticle prefabBrick;

	public GoldParticle prefabGold;

	public IronParticle prefabIron;

	public CrowParticle prefabCrow;

	public Thunderbolt prefabThunderbolt;

	private List<BrickParticle> brickObjects = new List<BrickParticle>();

	private List<GoldParticle> goldObjects = new List<GoldParticle>();

	private List<IronParticle> ironObjects = new List<IronParticle>();

	private List<CrowParticle> crowObjects = new List<CrowParticle>();

	private List<Thunderbolt> thunderObjects = new List<Thunderbolt>();

	public BrickParticle GetBrickParticle()
	{
		BrickParticle brickParticle = null;

		for(int i = 0; i < brickObjects.Count; i++)
		{
			brickParticle = brickObjects[i];

			// An instance counts as free only when it is inactive in the hierarchy; if all three
			// pooled instances are playing, a fourth is created and added.
			if(!brickParticle.gameObject.activeInHierarchy)
			{
				return brickParticle;
			}
		}

		brickParticle = Instantiate(prefabBrick);

		// worldPositionStays true keeps the new instance's world placement when it is parented
		// under the manager.
		brickParticle.transform.SetParent(transform, true);

		brickObjects.Add(brickParticle);

		return brickParticle;
	}

	public void CreateBrickParticle(Vector3 position)
	{
		BrickParticle brickParticle = GetBrickParticle();

		if(brickParticle != null)
		{
			// Init runs before activation, so the manager reference is already set when OnEnable
			// starts the completion check.
			brickParticle.Init(this);

			brickParticle.transform.position = position;

			// Activating last means OnEnable plays the effect at the new position rather than at
			// the previous one.
			brickParticle.gameObject.SetActive(true);
		}
	}

	public void RemoveBrickParticle(BrickParticle brickParticle)
	{
		// Deactivation alone returns the instance to the pool; pooled instances are kept for
		// reuse.
		brickParticle.gameObject.SetActive(false);
	}

	public GoldParticle GetGoldParticle()
	{
		GoldParticle particle = null;

		for(int i = 0; i < goldObjects.Count; i++)
		{
			particle = goldObjects[i];
			
			if(!particle.gameObject.activeInHierarchy)
			{
				return particle;
			}
		}
		
		particle = Instantiate(prefabGold);
		
		particle.transform.SetParent(transform, true);
		
		goldObjects.Add(particle);
		
		return particle;
	}

	public void CreateGoldParticle(Vector3 position)
	{
		GoldParticle goldParticle = GetGoldParticle();

		if(goldParticle != null)
		{
			goldParticle.Init(this);

			goldParticle.transform.position = position;

			goldParticle.gameObject.SetActive(true);
		}
	}

	public void RemoveGoldParticle(GoldParticle goldParticle)
	{
		goldParticle.gameObject.SetActive(false);
	}

	public IronParticle GetIronParticle()
	{
		IronParticle particle = null;

		for(int i = 0; i < ironObjects.Count; i++)
		{
			particle = ironObjects[i];
			
			if(!particle.gameObject.activeInHierarchy)
			{
				return particle;
			}
		}
		
		particle = Instantiate(prefabIron);
		
		particle.transform.SetParent(transform, true);
		
		ironObjects.Add(particle);
		
		return particle;
	}

	public void CreateIronParticle(Vector3 position)
	{
		IronParticle ironParticle = GetIronParticle();

		if(ironParticle != null)
		{
			ironParticle.Init(this);

			ironParticle.transform.position = position;

			ironParticle.gameObject.SetActive(true);
		}
	}

	public void RemoveIronParticle(IronParticle ironParticle)
	{
		ironParticle.gameObject.SetActive(false);
	}

	public CrowParticle GetCrowParticle()
	{
		CrowParticle particle = null;

		for(int i = 0; i < crowObjects.Count; i++)
		{
			particle = crowObjects[i];

			if(!particle.gameObject.activeInHierarchy)
			{
				return particle;
			}
		}

		particle = Instantiate(prefabCrow);

		particle.transform.SetParent(transform, true);

		crowObjects.Add(particle);

		return particle;
	}

	public void CreateCrowParticle(Vector3 position)
	{
		CrowParticle crowParticle = GetCrowParticle();

		if(crowParticle != null)
		{
			crowParticle.Init(this);

			crowParticle.transform.position = position;

			crowParticle.gameObject.SetActive(true);
		}
	}

	public void RemoveCrowParticle(CrowParticle crowParticle)
	{
		crowParticle.gameObject.SetActive(false);
	}

	public Thunderbolt GetThunderParticle()
	{
		Thunderbolt particle = null;

		for(int i = 0; i < thunderObjects.Count; i++)
		{
			particle = thunderObjects[i];

			if(!particle.gameObject.activeInHierarchy)
			{
				return particle;
			}
		}

		particle = Instantiate(prefabThunderbolt);

		particle.transform.SetParent(transform, true);

		thunderObjects.Add(particle);

		return particle;
	}

	public void CreateThunderParticle(Vector3 position, Vector3 target, bool isBrick)
	{
		Thunderbolt thunderParticle = GetThunderParticle();

		if(thunderParticle != null)
		{
			// Unlike the other effects, Thunderbolt's Init takes the start point, target and brick
			// flag rather than this manager.
			thunderParticle.Init(position, target, isBrick);

			thunderParticle.transform.position = position;

			thunderParticle.gameObject.SetActive(true);
		}
	}

	public void RemoveThunderParticle(Thunderbolt thunderParticle)
	{
		// Deactivation frees the bolt for the next GetThunderParticle call, like the other pools.
		thunderParticle.gameObject.SetActive(false);
	}
}
