using UnityEngine;

/// <summary>
/// Flies with the force it is given. On its first hit it damages an entity that may take damage
/// from its owner, then is destroyed.
/// </summary>
public class Missile : MonoBehaviour {

    public float damage = 20f;
    public float lifeTime = 5f;

    private Entity owner;
    private Vector3 force;

    void Start () {
        Destroy(gameObject, lifeTime);
    }

    public void SetOwner(Entity owner)
    {
        this.owner = owner;
    }

    public void SetForce(Vector3 force)
    {
        this.force = force;
    }

    void FixedUpdate () {
        Vector3 step = force * Time.deltaTime;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, step), out hit, step.magnitude))
        {
            Entity target = hit.collider.GetComponentInParent<Entity>();
            Damageable damageable = target as Damageable;
            if (damageable != null && owner != null && target.CanTakeDamageFrom(owner))
                damageable.TakeDamage(damage, hit.point);
            Destroy(gameObject);
        }
        else
            transform.position += step;
    }
}
