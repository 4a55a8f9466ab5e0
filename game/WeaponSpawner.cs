/*
 * Instantiates the weapon prefab under root with zeroed local position and rotation and unit
 * scale, then removes this spawner component.
 */
using UnityEngine;

public class WeaponSpawner : MonoBehaviour
{
    public GameObject weaponPrefab;
    public Transform root;

    void Awake()
    {
        GameObject weapon = Instantiate(weaponPrefab);
        weapon.transform.parent = root;
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localScale = Vector3.one;
        weapon.transform.localRotation = Quaternion.Euler(Vector3.zero);
        Destroy(this);
    }
}
