using UnityEngine;
using System.Collections;

/// <summary>
/// Pooled bolt drawn from a thunder to the target it strikes; it hands itself back to the
/// ParticleManager it is parented under after showTime.
/// </summary>
public class Thunderbolt : MonoBehaviour {

	public LineRenderer line;

	public Color brickColor = Color.yellow;

	public Color crowColor = new Color(0f, 1f, 1f);

	public float showTime = 0.2f;

	private ParticleManager manager;

	void OnEnable()
	{
		StartCoroutine("CheckTime");
	}

	/// <summary>
	/// The line is drawn in world space from position to target.
	/// </summary>
	public void Init(Vector3 position, Vector3 target, bool isBrick)
	{
		if(line != null)
		{
			line.positionCount = 2;

			line.SetPositions(new Vector3[] { position, target });

			line.startColor = isBrick ? brickColor : crowColor;

			line.endColor = line.startColor;
		}
	}

	IEnumerator CheckTime()
	{
		yield return new WaitForSeconds(showTime);

		if(manager == null)
		{
			manager = GetComponentInParent<ParticleManager>();
		}

		if(manager != null)
		{
			manager.RemoveThunderParticle(this);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
