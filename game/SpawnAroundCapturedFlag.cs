/*
 * When OnFlagCaptured is received, waits timeUntilSpawn seconds and then creates each configured
 * amount of enemies at their spawn points. Each new enemy gets this object as its target.
 */
using System;
using UnityEngine;

public class SpawnAroundCapturedFlag : MonoBehaviour {
    [Serializable]
    public class EnemiesToSpawn
    {
        public Transform spawnPosition;
        public GameObject enemy;
        public int amount;
    }
    public float timeUntilSpawn;
    public EnemiesToSpawn[] items;

    void Spawn()
    {
        foreach(EnemiesToSpawn item in items)
        {
            for(int i =0; i<item.amount;i++)
            { 
                GameObject go = GameObject.Instantiate(item.enemy);
                go.transform.position = item.spawnPosition.position;
                // Every enemy prefab needs an Enemy component for this call.
                go.GetComponent<Enemy>().SetTarget(gameObject);
            }
        }
    }

    void OnFlagCaptured()
    {
        Invoke("Spawn", timeUntilSpawn);
    }
}
