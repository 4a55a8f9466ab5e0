using UnityEngine;

/// <summary>
/// Fires along its forward at a steady rate while enabled. Hits damage only entities that may take
/// damage from the gun's owner, the Entity in its parents.
/// </summary>
public class MachineGun : MonoBehaviour {

    public float damagePerShot = 10f;
    public float timeBetweenBullets = 0.15f;
    public float range = 100f;

    private float timer;

    void Update () {
        timer += Time.deltaTime;
        if (timer < timeBetweenBullets)
            return;
        timer = 0f;

        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, range))
        {
            Entity target = hit.collider.GetComponentInParent<Entity>();
            Damageable damageable = target as Damageable;
            if (damageable != null && target.CanTakeDamageFrom(GetComponentInParent<Entity>()))
                damageable.TakeDamage(damagePerShot, hit.point);
        }
    }

    public void LookAt(Vector3 point)
    {
        transform.LookAt(point);
    }
}
