/*
 * Periodically spawns one unit from toSpawn near this object's root, choosing the entry by how
 * many Flags the ministry's side holds, and sends any Enemy along the lane's child transforms.
 * Update waits spawnInterval plus a random extra 0 to 2 seconds, then asks
 * AllianceManager.UpdateSpawn for a slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : MonoBehaviour
{
    public List<ResourceItem> toSpawn;

    public string faction;
    public GameObject lane;
    public GameObject spawnParticlePrefab;

    private Transform[] targets;
    public float spawnInterval = 10;
    public float timer;
    private float rng;

    AllianceManager ministry;
    // Use this for initialization
    void Start()
    {
        // Requires a scene object named Ministry that carries an AllianceManager.
        ministry = GameObject.Find("Ministry").GetComponent<AllianceManager>();
        // GetComponentsInChildren also returns the lane's own transform as the first entry.
        targets = lane.GetComponentsInChildren<Transform>();
    }

    void Spawn(GameObject resource)
    {
        
        GameObject e = GameObject.Instantiate(resource);
        e.transform.position = transform.root.position + new Vector3(Random.Range(-2, 2), 0, Random.Range(-2,2));
        GameObject p = GameObject.Instantiate(spawnParticlePrefab);
        p.transform.position = e.transform.position;
        Enemy enemyScript = e.GetComponent<Enemy>();
        if (enemyScript != null)
        {
            enemyScript.SetLaneTargets(targets);
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        if(timer > spawnInterval + rng)
        {
            // With 2 Flags and 5 entries the index is 1, and with 7 Flags it is 4. With no Flags
            // it is -1, and the early return skips the timer reset, so the check repeats every
            // frame.
            int toSpawnIndex = Mathf.Min(ministry.reactorCount - 1, toSpawn.Count - 1);
            if (toSpawnIndex < 0)
            {
                return;
            }

            if(ministry.UpdateSpawn(1))
            {
                Spawn(toSpawn[Mathf.Min(ministry.reactorCount - 1, toSpawn.Count - 1)].prefab);
            }
            timer = 0;
            // Integer Random.Range gives 0, 1 or 2 extra seconds.
            rng = Random.Range(0, 3);
        }
    }
}
