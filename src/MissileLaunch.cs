/*
 * Fires a volley of homing missiles at the given bricks. Show scatters the missiles within ±144 on
 * x and starts LaunchMissiles. LaunchMissiles launches one missile per brick, shotDelay apart, and
 * waits until every missile has deactivated. It then tells the StageManager and hides the
 * launcher.
 */
using UnityEngine;
using System.Collections;

public class MissileLaunch : MonoBehaviour 
{
	public Missile[] missiles;

	public float shotDelay = 0.2f;

	private StageManager stageManager;

	public void Show(StageManager manager, Brick[] bricks)
	{
		stageManager = manager;

		if(missiles != null)
		{
			Vector3 position = transform.position;

			for(int i = 0; i < missiles.Length; i++)
			{
				position.x = Random.Range(-144f, 144f);

				missiles[i].transform.position = position;
			}
		}

		gameObject.SetActive(true);

		if(bricks != null)
		{
			StartCoroutine("LaunchMissiles", bricks);
		}
	}

	IEnumerator LaunchMissiles(Brick[] bricks)
	{
		for(int i = 0; i < missiles.Length; i++)
		{
			if(i < bricks.Length)
			{
				float rotation = 0;

				// Even-indexed missiles start tilted between -140° and -45°, odd ones between 45°
				// and 140°, so alternate shots leave on opposite sides.
				if(i % 2 == 0)
				{
					rotation = Random.Range(-140f, -45f);
				}
				else
				{
					rotation = Random.Range(45f, 140f);
				}

				missiles[i].transform.rotation = Quaternion.Euler(0, 0, rotation);

				missiles[i].Move(bricks[i]);

				yield return new WaitForSeconds(shotDelay);
			}
		}

		bool isEnd = true;

		while(true)
		{
			isEnd = true;

			for(int i = 0; i< missiles.Length; i++)
			{
				if(missiles[i].gameObject.activeSelf)
				{
					isEnd = false;

					break;
				}
			}

			if(isEnd)
			{
				break;
			}

			yield return new WaitForEndOfFrame();
		}

		if(stageManager != null)
		{
			stageManager.EndMissileLauncher();
		}

		gameObject.SetActive(false);
	}
}
