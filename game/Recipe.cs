/*
 * Holds prefab-and-amount pairs; ResourceItem is the serializable entry that Silo and Spawner also
 * use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Recipe : MonoBehaviour {

    public List<ResourceItem> items;

}
[System.Serializable]
public class ResourceItem
{
    public GameObject prefab;
    public int amount;
}
