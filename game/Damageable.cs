using UnityEngine;

/// <summary>
/// Anything that weapons can hurt.
/// </summary>
public interface Damageable {

    void TakeDamage(float damage, Vector3 hitPoint);
}
