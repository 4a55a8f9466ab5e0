/*
 * Fires missile prefabs from the forward transform while the configured button is held, or
 * constantly when no button is set. A shot needs ammo, an elapsed cooldown, an unpaused game, and
 * a raycast hit on the Terrain or Entity layers within 500 units. The hit is kept in a field so
 * that Shoot can aim the missile at it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class MissileLauncher : MonoBehaviour, Weapon
{
    public const WeaponType weaponType = WeaponType.MissileLauncher;

	public string button;
    public GameObject missilePrefab;
    public Transform forward;
    public float timeBetweenBullets = 1f;
    public float velocity = 100f;

    private float timer;
	private RaycastHit hit;
	private int layerMask;

    private Value ammo;

	public WeaponType WeaponType
	{
		get
		{
			return WeaponType.MissileLauncher;
		}
	}

	void Start()
	{
		layerMask = LayerMask.GetMask ("Terrain", "Entity");
        // Uses the first Value named SecondaryAmmo on this object or its parents.
        foreach (Value v in GetComponentsInParent<Value>())
        {
            if (v.name == "SecondaryAmmo")
            {
                this.ammo = v;
                break;
            }
        }
	}
		
	void FixedUpdate()
	{
		timer += Time.deltaTime;
		if (button == string.Empty || CrossPlatformInputManager.GetButton (button))
		{
            // An ammo value of -1 means unlimited, so it passes here and Shoot never decrements
            // it.
            if (ammo.value > 0 || ammo.value == -1)
            {
                // The timer keeps counting while no shot fires, so the first shot after a wait
                // goes off at once.
                if (timer >= timeBetweenBullets && Time.timeScale != 0 &&
                       Physics.Raycast(new Ray(forward.position, forward.forward), out hit, 500f, layerMask))
                {
                    timer = 0f;
                    Shoot();
                }
            }
		}
	}
		
	void Shoot()
	{
        GameObject missile = Instantiate (missilePrefab);
        missile.transform.position = forward.position;
		// Aims at the point the FixedUpdate raycast just stored in hit.
		missile.transform.LookAt (hit.point);
        Missile missileComponent = missile.GetComponent<Missile>();
        missileComponent.SetOwner(GetComponentInParent<Entity>());
        missileComponent.SetForce(missile.transform.forward * velocity);
        if (ammo.value > 0) ammo.value--;
	}

    public void Collect(Ammo ammo)
    {
        // Unlimited ammo (-1) stays unlimited.
        if (this.ammo.value != -1) this.ammo.value += ammo.amount;
    }
		
	public void LookAt(Vector3 position)
	{
		forward.LookAt (position);
	}

	bool Weapon.enabled
	{
		get
		{
			return this.enabled;
		}
		set
		{
			this.enabled = value;
		}
	}
}
