using UnityEngine;

/// <summary>
/// A destructible prop that only a Player can damage. At zero health it spawns explosionPrefab in
/// its place and destroys its whole root hierarchy.
/// </summary>
public class ObjectEntity : Entity, Damageable {

    public GameObject explosionPrefab;
    private Health health;

	// Use this for initialization
	void Start () {
        health = GetComponent<Health>();
    }
	
	public void TakeDamage(float damage, Vector3 hitpoint)
    {
        health.value -= damage;
       
        if (health.isDead())
        {
            GameObject explosion = Instantiate(explosionPrefab);
            explosion.transform.position = transform.position;
            explosion.transform.rotation = transform.rotation;
            // Disabling the component first stops its updates for the rest of the frame, before
            // Destroy takes effect.
            enabled = false; //CANCEL UPDATE
            Destroy(transform.root.gameObject);
            
        }
    }

    public override bool CanTakeDamageFrom(Entity other)
    {
        return other is Player;
    }
}
