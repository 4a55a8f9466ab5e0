using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a list of resource items, each a prefab with an amount.
/// </summary>
public class Silo : MonoBehaviour {

    public List<ResourceItem> items;
    

    public void AddResource(Resource resource)
    {
    }

}
