/*
 * Starts or replays a Tween when something collides with this object, ignoring further collisions
 * until the tween's time plus 0.1 seconds has passed.
 */
using UnityEngine;

public class TweenCollider : MonoBehaviour 
{
	public Tween tweenTarget;
    bool isTween;

    public void OnCollisionEnter(Collision col)
	{
		if(!isTween && tweenTarget != null)
		{
            // A finished one-shot tween is rewound and replayed; any other is simply started.
            if(!tweenTarget.IsComplete())
            {
                tweenTarget.TweenStart();
            }
            else
            {
                tweenTarget.TweenReset();
            }
            
            isTween = true;
            Invoke ("TweenCancel", tweenTarget.time + 0.1f);
		}
	}

	public void TweenCancel()
	{
		isTween = false;
	}
}
