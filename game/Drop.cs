/*
 * DoDrop picks one entry of items at random and spawns its prefab at this object's position, with
 * a probability given by the entry's chance.
 */
using UnityEngine;
using System;

public class Drop : MonoBehaviour {

     public DropItem[] items;

    public void DoDrop()
    {
        if (items == null) return;
        int index = UnityEngine.Random.Range(0, items.Length);
        int random = UnityEngine.Random.Range(0, 100);

        // random is 0..99, so chance acts as a percentage: with chance 30, the values 0..29 spawn
        // the prefab, which is 30 of 100 outcomes.
        if (items[index].chance > random)
        {
            GameObject drop = Instantiate(items[index].prefab);
            drop.transform.position = transform.position;
        }
    }
    [Serializable]
    public class DropItem
    {
        public GameObject prefab;
        public int chance;
    }
}
