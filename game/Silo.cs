using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a list of resource items, each a prefab with an amount.
/// </summary>
public class Silo : MonoBehaviour {

    public List<ResourceItem> items;
    

    public void AddResource(Resource resource)
    {
        // The quantity goes to the item whose prefab holds the same resource.
        foreach (ResourceItem item in items)
        {
            Resource stored = item.prefab.GetComponent<Resource>();
            if (stored != null && stored.resource == resource.resource)
            {
                item.amount += resource.quantity;
                return;
            }
        }
    }

}
