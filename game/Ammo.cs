/*
 * An ammo pickup that destroys itself after vanishTime seconds, or sooner when a Player it touches
 * accepts it through PickAmmo.
 */
using UnityEngine;

public class Ammo : MonoBehaviour {

    public int vanishTime = 5;
    public int amount = 3;
	public WeaponType forWeapon;

    void Start () {
        Invoke("Death", vanishTime);
	}

    void Death()
    {
        Destroy(gameObject);

    }
    void OnCollisionEnter( Collision collider)
    {
		Player player = collider.gameObject.GetComponentInParent<Player> ();
		if (player != null) {
			// PickAmmo refuses ammo that does not match the secondary weapon's type, and the
			// pickup then stays in the scene.
			if (player.PickAmmo (this)) {
				Destroy (gameObject);
			}
		}
    }
}
