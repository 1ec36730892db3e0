/*
 * Makes a projectile point along its flight path and stick into the first differently named
 * collider it hits, damaging it. Each physics step aligns its rotation to the velocity. A
 * qualifying collision parents it to the target, removes its physics components and sets a frozen
 * flag that ends all further updates and hits.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	Rigidbody2D rb;
	BoxCollider2D boxColid;
	static float initialSpeed = 0;
    bool frozen;

	void Start () 
	{
        frozen = false;
        rb = GetComponent<Rigidbody2D> ();
		boxColid = GetComponent<BoxCollider2D> ();
	}
	
	void FixedUpdate () 
	{
        if (frozen)
        {
            return;
        }
        Vector2 v = rb.velocity;
		// Atan2 gives the heading of the velocity, so (0, -1) yields -90 degrees and the arrow
		// points straight down.
		float angle = Mathf.Atan2 (v.y, v.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);

	}

	void OnCollisionEnter2D(Collision2D collision)
	{
        if (frozen)
        {
            return;
        }
        
		// A collider with the same name as this object is ignored, so the arrow keeps flying.
		if(collision.collider.name != rb.name){
			// Passing true keeps the current world position and rotation, so the arrow stays where
			// it hit while following the target.
			transform.SetParent (collision.transform, true);
			// Removing the rigidbody and collider is what leaves the arrow fixed on the target
			// instead of bouncing or falling.
			Destroy(rb);
			Destroy (boxColid);
            GameObject go = collision.gameObject;
            Health health = go.GetComponent<Health>();
            // Targets already at zero health take no further damage.
            if(health != null && health.currentHealth > 0)
            {
                health.TakeDamage(80);
            }
            frozen = true;
        }
	}
}
