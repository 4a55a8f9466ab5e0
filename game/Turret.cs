/*
 * A stationary Entity that aims its Weapon at the nearest Entity within radius that
 * CanTakeDamageFrom accepts, and enables the Weapon while it has that target. While alive and
 * without a target, it rescans every half second with an overlap sphere. Once it has a target, it
 * turns lookTransform toward it each frame and keeps it until the reference becomes null.
 * TakeDamage lowers Health and, on death, spawns deathParticle and destroys the turret.
 */
using UnityEngine;

public class Turret : Entity, Damageable{

    public float radius = 25f;
    public GameObject deathParticle;
    public Transform lookTransform;
    public Transform target;
	private Weapon weapon;
    private Health health;
    private float timer;
    
    // Use this for initialization
    void Start () {
        weapon = GetComponent<Weapon>();
        health = GetComponent<Health>();    
        // The weapon stays off until a target is found.
        weapon.enabled = false;
    }
	
	// Update is called once per frame
	void Update () {
        

        // A turret with no health left neither aims nor searches.
        if (health.value > 0)
        {
            if (target != null)
            {
                weapon.enabled = true;
                Quaternion lookRotation = Quaternion.LookRotation(target.transform.position - transform.position);
                // A factor of 5 times deltaTime, about 0.083 per frame at 60 fps, eases the aim in
                // instead of snapping.
                lookTransform.rotation = Quaternion.Slerp(lookTransform.rotation, lookRotation, 5f*Time.deltaTime);
            }
            else
            {
                
                weapon.enabled = false;
                timer += Time.deltaTime;
                if(timer>0.5f)
                {
                    UpdateTargets();
                    timer = 0;
                }
                
            }
        }
	}

    private void UpdateTargets()
    {
        weapon.enabled = false;
        target = null;
        Collider[] nearbyEntities = Physics.OverlapSphere(transform.position, radius);

        foreach(Collider c in nearbyEntities)
        {
            Entity e = c.GetComponent<Entity>();
            // Skips colliders that have no Entity or that CanTakeDamageFrom rejects.
            if ( e==null || !e.CanTakeDamageFrom(this)) continue;

            
                // Keeps whichever candidate is closest so far; the first valid one is taken
                // without comparison.
                if (target == null || Vector3.Distance(c.transform.position, transform.position) < Vector3.Distance(target.transform.position, transform.position))
                {
                    target = e.transform;
                }
            
        }

    }


    public void TakeDamage(float damage, Vector3 hitpoint)
    {
        health.value -= damage;
        if (health.isDead())
        {
            if(deathParticle != null){
                deathParticle = GameObject.Instantiate(deathParticle);
                deathParticle.transform.position = transform.position;
            }
            Destroy(gameObject);
        }
    }

}
