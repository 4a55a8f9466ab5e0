/*
 * Heals the entity while it stands still near a friendly Flag. Every 2 seconds CheckOnFlag sets
 * onFlag when health is below max and a same-side Flag collider inside the 10-unit overlap sphere
 * has its root within 8 units. While onFlag holds and the position is unchanged, Update heals
 * amountToHeal roughly once a second, spawns healingParticle and pulls the camera to
 * healingPlayerDistance. Full health or any movement clears onFlag and restores the normal camera
 * distance.
 */
using UnityEngine;

public class HealWhileStandingStill : MonoBehaviour
{
    Vector3 initialPos;
    float timer;
    Health health;
    Entity entity;
    bool onFlag;
    public float timeStanding = 1f;
    public float amountToHeal;

    CameraFollower follower;

    public GameObject healingParticle;

    // Use this for initialization
    void Start()
    {
        entity = GetComponent<Entity>();
        health = GetComponent<Health>();
        initialPos = transform.position;
        InvokeRepeating("CheckOnFlag", 2f, 2f);

        follower = Camera.main.GetComponent<CameraFollower>();
    }

    void CheckOnFlag()
    {
        if (health.value == health.maxValue){
            follower.chasingDistance = follower.normalDistance;
            onFlag = false;
            return;
            
        }

        Collider[] nearbyEntities = Physics.OverlapSphere(transform.position, 10);
        foreach (Collider c in nearbyEntities)
        {
            Flag flag = c.GetComponent<Flag>();
            if (flag != null)
            {
                if (flag.side == entity.side && (Vector3.Distance(c.transform.root.position, transform.position) < 8))
                {
                    
                    // The timer and anchor position reset only on entering onFlag, so repeated
                    // checks don't restart a heal already in progress.
                    if(!onFlag)
                    {
                        timer = 0;
                        initialPos = transform.position;
                    }
                    onFlag = true;
                    return;
                }
            }
        }
        onFlag = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(!onFlag) return;

        if(transform.position != initialPos){
            timer = 0;
            initialPos = transform.position;
            follower.chasingDistance = follower.normalDistance;
            onFlag = false;
            return;
        }
        timer += Time.deltaTime;
        // The timer returns to 0 after each heal, so heals repeat about once per second while the
        // entity stays put.
        if(timer > 1)
        {
            Debug.Log("Healing");
            timer=0;
            follower.chasingDistance = follower.healingPlayerDistance;
            health.heal(amountToHeal);
            GameObject go = Instantiate(healingParticle);
            go.transform.position = transform.position;
        }
    }

    
}
