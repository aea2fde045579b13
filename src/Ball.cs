/*
 * Drives a launched ball: Init resets its per-launch flags, picks a sprite from the damage value
 * and calls Move, which hands the stored launch velocity to the physics body. While it flies,
 * contacts with objects tagged Brick or Crow mark it as crashed and steer it away from
 * near-horizontal paths. A contact with a Pickup-tagged object, or a call to Skip, reports the
 * ball to the manager once through PickUp. MoveEnd then eases it to a given point over 0.1
 * seconds, and HideBall turns it off and calls the manager's PickupCheck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    public Rigidbody2D rigid2D;
    public TrailRenderer trail;
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;

    /// <summary>
    /// Set by Init. CheckDirection reads shotPower from it, so Init must run before any Brick or
    /// Crow contact.
    /// </summary>
    Shooter manager;
    /// <summary>
    /// Init clears all three flags on each launch. isSkip makes both collision handlers ignore
    /// contacts, isPickup limits PickUp to one report per launch, and isCrash records a Brick or
    /// Crow hit for IsCrash.
    /// </summary>
    bool isSkip;
    bool isPickup;
    bool isCrash;
    int damage = 1;
    Vector2 power = Vector2.zero;
    Vector2 endPosition = Vector2.zero;

    void Start()
    {
        if (trail != null)
        {
            trail.sortingLayerName = "Ball";
            trail.sortingOrder = -1;
        }
    }

    public void Init(Shooter _manager, Vector2 _power, int _damage)
    {
        isSkip = false;
        isCrash = false;
        isPickup = false;

        if (manager == null || manager != _manager) {
            manager = _manager;
        }
        if (spriteRenderer != null && sprites != null)
        {
            // Damage 1 maps to sprites[0]. Higher damage past the array's end clamps to the last
            // sprite: with 3 sprites, damage 5 gives index 4, which is not below 3, so sprites[2]
            // is shown.
            int index = _damage - 1;
            if (index < sprites.Length) {
                spriteRenderer.sprite = sprites[index];
            } else {
                spriteRenderer.sprite = sprites[sprites.Length - 1];
            }
        }
        power = _power;
        damage = _damage;
        // HideBall turned the trail off when the ball last landed.
        if (trail != null)
        {
            trail.gameObject.SetActive(true);
        }
        // Move reuses the power stored just above. Move can also be called again later to relaunch
        // with the same velocity.
        Move();
    }
    
    public void Move()
    {
        if (rigid2D != null)
        {
            rigid2D.WakeUp();
            // Stop leaves the body kinematic, so it must be made dynamic again before the velocity
            // has any effect.
            rigid2D.isKinematic = false;
            rigid2D.velocity = power;
        }
    }

    public void MoveEnd(Vector2 end) {
        endPosition = end;
        StartCoroutine(MoveEndAsync());
    }
    IEnumerator MoveEndAsync() {
        float runningTime = 0.0f;
        float percentage = 0.0f;
        // Duration in seconds. At about 60 frames per second this is roughly six frames. The last
        // step may push percentage past 1, and the clamp keeps the Lerp on the segment.
        float time = 0.1f;
        Vector3 position = transform.position;
        while (percentage < 1.0f)
        {
            runningTime += Time.deltaTime;
            percentage = runningTime / time;
            float t = Mathf.Lerp(0.0f, 1.0f, percentage);
            transform.position = Vector3.Lerp(position, endPosition, Mathf.Clamp(t, 0.0f, 1.0f));
            yield return new WaitForEndOfFrame();
        }
        // Snaps exactly to the target, since the last interpolated frame may stop short of it.
        transform.position = endPosition;
        HideBall();
    }
    public void HideBall() {
        if (trail != null)
        {
            trail.gameObject.SetActive(false);
        }
        // Deactivating the GameObject also stops any coroutine still running on this component.
        // PickupCheck is called after this line, so the ball is already inactive when the manager
        // runs it.
        this.gameObject.SetActive(false);
        if (manager != null)
        {
            manager.PickupCheck();
        }
    }

    public bool IsCrash() {
        return isCrash;
    }
    /// <summary>
    /// Repeated calls do nothing. The first call freezes the body and then reports the pickup.
    /// </summary>
    public void Skip() {
        if (isSkip)
        {
            return;
        }
        isSkip = true;
        Stop();
        PickUp();
    }
    public void Stop()
    {
        if (rigid2D != null)
        {
            // Sleep together with kinematic holds the ball in place. Move undoes both.
            rigid2D.Sleep();
            rigid2D.isKinematic = true;
        }
    }
    
    public int GetDamage() {
        return damage;
    }
    
    void OnCollisionEnter2D(Collision2D col)
    {
        if (isSkip)
        {
            return;
        }
        

        if (col.transform.tag.Equals("Brick") || col.transform.tag.Equals("Crow"))
        {
            isCrash = true;
            CheckDirection();
        }
		else if (col.transform.tag.Equals("Pickup")) {
			PickUp();
		}else {

        }
    }
    void OnCollisionExit2D(Collision2D col)
    {
        if (isSkip)
        {
            return;
        }
       
        if (col.transform.tag.Equals("Brick") || col.transform.tag.Equals("Crow")) {
            CheckDirection();
        }
    }
    /// <summary>
    /// Keeps the ball from travelling almost horizontally. A heading within 10 degrees of
    /// horizontal is pushed out to exactly 10 degrees, and its speed is reset to shotPower. For
    /// example, velocity (10, 0.5) gives about 2.9 degrees, which falls in the (0, 10) range, so
    /// the new velocity is Angle2Direction(10) times shotPower.
    /// </summary>
    void CheckDirection()
    {
        if(rigid2D != null) {
            float angle = Point2Angle(rigid2D.velocity.normalized);
            // This local hides the power field, so the launch velocity stays unchanged.
            float power = manager.shotPower;
            if (angle > 170 && angle < 180)
            {
                Vector2 direction = Angle2Direction(170);
                rigid2D.velocity = direction * power;
            }
            else if (angle > 0 && angle < 10)
            {
                Vector2 direction = Angle2Direction(10);
                rigid2D.velocity = direction * power;
            }
            else if (angle > -10 && angle < 0)
            {
                Vector2 direction = Angle2Direction(-10);
                rigid2D.velocity = direction * power;
            }
            else if (angle > -180 && angle < -170)
            {
                Vector2 direction = Angle2Direction(-170);
                rigid2D.velocity = direction * power;
            }
        }
    }
	
	public void PickUp() {
		if (isPickup) {
			return;
		}

        // isPickup is set only when a manager exists, so a ball without a manager will try again
        // on its next pickup.
        if (manager != null) {
            isPickup = true;
			manager.PickupBall(this.gameObject);
		}
	}
    /// <summary>
    /// Atan2 gives degrees in the range -180 to 180, measured counter-clockwise from +x.
    /// Angle2Direction turns such an angle back into a unit vector.
    /// </summary>
    public float Point2Angle(Vector3 point)
    {
        return Mathf.Atan2(point.y, point.x) * Mathf.Rad2Deg;
    }
    public Vector2 Angle2Direction(float angle)
    {
        return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
    }
}
