/*
 * Homing missile. Move sets a Brick target and activates the missile. Each frame, Update turns it
 * toward the target and pushes it along its local up axis. Once it is within 4 units on both axes,
 * it calls DamageAll on the brick and deactivates itself.
 */
using UnityEngine;

public class Missile : MonoBehaviour 
{
	// 미사일의 속도를 결정합니다.
	public float MissileSpeed;

	public AudioClip clip;

	private Brick targetBrick;

	private float turn = 2.5f;

	private float lastTurn = 0.0f;

	private bool isMove;
	
	public void Move(Brick target) {
		targetBrick = target;

		turn = 2.5f;

		lastTurn = 0;

		isMove = true;  

		gameObject.SetActive(true);

		if(clip != null)
		{
			SoundManager.Instance.PlaySound(clip, 0.4f, false);
		}
	}

	// Update is called once per frame
	void Update () {

		if(isMove)
		{
			if(targetBrick != null)
			{
				// Looks from the target toward the missile with forward as the up hint; zeroing x
				// and y leaves only the z part of the rotation.
				Quaternion targetRotation = Quaternion.LookRotation(transform.position - targetBrick.transform.position, Vector3.forward);
				targetRotation.x = 0;
				targetRotation.y = 0;
				
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime*turn);
				transform.Translate(Vector3.up*MissileSpeed);
				
				if(turn < 40.0f)
				{
					// Turn rate grows by an accelerating amount each frame until it reaches 40, so
					// the missile steers harder the longer it flies.
					lastTurn += Time.deltaTime*Time.deltaTime*50.0f;
					turn += lastTurn;
				}
				
				if(transform.position.x < targetBrick.transform.position.x+4)
				{
					if(transform.position.x > targetBrick.transform.position.x-4)
					{
						if(transform.position.y < targetBrick.transform.position.y+4)
						{
							if(transform.position.y > targetBrick.transform.position.y-4)
							{
								MoveEnd();
							}
						}			
					}
				}
			}	
		}
	}

	void MoveEnd()
	{
		isMove = false;

		targetBrick.DamageAll();

		targetBrick = null;

		gameObject.SetActive(false);
	}
}
