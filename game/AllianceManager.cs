/*
 * Tracks one side's energy and captured Flags, respawns the player and toggles the end-of-game
 * menus. Twice a second UpdateReactors rescans every Entity, adds up production and cost for this
 * side into energy and energyAvailable, and feeds those totals to the Value bar. For the ally side
 * it also calls Victory once enough Flags are held. Spawner reserves unit slots through
 * UpdateSpawn. PrepareToSpawn schedules SpawnImmediate, which places a new player near the ally
 * Flag closest to deathPosition, or ends the game when no ally Flag is left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AllianceManager : MonoBehaviour {
    // How many "Reactor" objects there are
    public int reactorCount;
    
    public Entity.Side side;
    public int energy;
    public int energyAvailable;

    public int currentSpawnCount;

    public Value energyValue;

    public int spawnLimit = 100;
    public GameObject playerPrefab;
    public Transform GameOverMenu;
    public Transform VictoryMenu;
    public int VictoryAmount = 9;
    Vector3 deathPosition;

    bool spawning = false;

    bool hasUpdatedEnergyBar;
    // Use this for initialization
    void Start () {
        InvokeRepeating("UpdateReactors", 0, .5f);
    }
	
    void UpdateReactors()
    {
        reactorCount = 0;
        energy = 0;

        int energyCost = 0;

        // This is only called twice per second it's ok
        foreach(Entity e in FindObjectsOfType<Entity>())
        {
            if(e.side == side)
            {
                // Only Flags count toward reactorCount, but every same-side Entity adds its
                // production and cost.
                if (e is Flag)
                    reactorCount++;
                energy += e.EnergyProduction;
                energyCost += e.EnergyCost;
            }
        }
        if (energyValue != null)
        {
            // The bar shows cost against production: production 10 and cost 4 give a percentage of
            // 0.4.
            energyValue.maxValue = energy;
            energyValue.value = energyCost;
        }

        if (side == Entity.Side.Ally)
        {
            if (reactorCount > 0 && !hasUpdatedEnergyBar)
            {

                hasUpdatedEnergyBar = true;
                GameObject.Find("EnergyBar-Total").GetComponent<Image>().enabled = true; ;
            }

            else
            {
                hasUpdatedEnergyBar = false;
            }
            
            if (reactorCount >= VictoryAmount)
            {
                Victory();
            }
        }

        // This is negative when cost exceeds production; for example, 5 produced and 8 spent gives
        // -3.
        energyAvailable = energy - energyCost;
    }

    // Returns whether spawning is allowed
    public bool UpdateSpawn(int count)
    {
        // The comparison is strict: with the limit of 100 and 99 already counted, a request for 1
        // is refused.
        if(currentSpawnCount + count < spawnLimit)
        {
            currentSpawnCount += count;
            return true;
        }
        return false;
    }

    public void PrepareToSpawn(float time, Vector3 deathPosition)
    {
        // While a respawn is pending, later calls are ignored, and so is their deathPosition.
        if(!spawning)
        {
            spawning = true;
            this.deathPosition = deathPosition;
            Invoke("SpawnImmediate", time);
        }
    }

    public void SpawnImmediate()
    {
        // Spawn the player at one of the flags
        Flag spawnPoint = null;
        float minDistance = float.MaxValue;

        GameObject[] flags = GameObject.FindGameObjectsWithTag("Reactor");
        foreach (GameObject go in flags)
        {
            Flag f = go.GetComponent<Flag>();
            if (f.side == Entity.Side.Ally)
            {

                if (spawnPoint == null || Vector3.Distance(f.transform.position, deathPosition) < minDistance)
                {
                    spawnPoint = f;
                    minDistance = Vector3.Distance(spawnPoint.transform.position, deathPosition);
                }
            }
        }
        // Cleared before the early return so that a later PrepareToSpawn can schedule again.
        spawning = false;
        if (spawnPoint == null)
        {
            Debug.Log("No flag. Game over");
            Time.timeScale = 0;
            GameOver();
            return;
        }

        // Override the camera follower
        CameraFollower camFollow = Camera.main.GetComponent<CameraFollower>();
        // Restores the normal chase distance, which HealWhileStandingStill may have changed.
        camFollow.chasingDistance = camFollow.normalDistance;

        GameObject p = GameObject.Instantiate(playerPrefab);
        // Integer Random.Range excludes the maximum, so each offset is a whole number from -3 to
        // 2.
        p.transform.position = spawnPoint.transform.position + new Vector3(Random.Range(-3,3),0, Random.Range(-3, 3));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.End))
        {
            GameOver();
        }
    }
    /// <summary>
    /// Toggles the menu: the first call shows it and freezes time, and a second call hides it and
    /// resumes; the End key also calls it.
    /// </summary>
    public void GameOver(){
        if (!GameOverMenu.gameObject.activeInHierarchy)
        {
            GameOverMenu.gameObject.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            GameOverMenu.gameObject.SetActive(false);
            Time.timeScale = 1f;
        }
    }
    public void Victory()
    {
        if (!VictoryMenu.gameObject.activeInHierarchy)
        {
            VictoryMenu.gameObject.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            VictoryMenu.gameObject.SetActive(false);
            Time.timeScale = 1f;
        }
    }
    public void QuitToMainscreen()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("mainmenu");
    }

}
