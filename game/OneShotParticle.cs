/*
 * Destroys its object after its particle system, on itself or a child, has run for duration plus
 * start lifetime.
 */
using UnityEngine;

public class OneShotParticle : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        if (ps == null)
        {
            ps = GetComponentInChildren<ParticleSystem>();
        }

        Destroy(this.gameObject, ps.duration + ps.startLifetime);
	}
}
