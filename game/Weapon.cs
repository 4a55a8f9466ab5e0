using UnityEngine;

public enum WeaponType {
    MachineGun, MissileLauncher
}

/// <summary>
/// A weapon that takes ammo of its own type.
/// </summary>
public interface Weapon {

    WeaponType WeaponType { get; }
    bool enabled { get; set; }
    void Collect(Ammo ammo);
    void LookAt(Vector3 point);
}
