/*
 * Enemy AI driven by a state machine. Start gathers components, wires the attack-range and sight
 * trigger areas to the OnTrigger callbacks, and starts UpdateAI every 0.6 seconds. UpdateAI moves
 * the enemy through AiState: it walks lane waypoints set by SetLaneTargets, attacks and sometimes
 * steps aside, returns after repositioning, leaves a captured flag, or wanders while idle. The
 * trigger callbacks switch the state when AllyTargets, players or flags enter or leave the areas.
 * TakeDamage lowers the shared Health, and Death destroys the root object, rolls drops and reports
 * to the Ministry AllianceManager. Subclasses override UpdateAI, LookToTarget, TargetDestroyed and
 * the trigger exits.
 */
using UnityEngine;
using System;
using UnityStandardAssets.Characters.ThirdPerson;

public class Enemy : Entity, Damageable {

    public enum AiState
    {
		Iddle, GoingToLane, Attacking, ChasingTarget, CapturingFlag, ChangingPosition
    }
	public float intervalToChangePosition = 1f;
    public float attackInterval = 3f;
    public bool debugAI;
    public bool attachHitParticle = true;

    protected AICharacterControl control;
    protected Transform player;
	/// <summary>
	/// Index into targets of the lane waypoint being walked to; it can reach targets.Length once
	/// the last waypoint is passed.
	/// </summary>
	public int currentLaneTarget = 0;

    public AllyTarget attackingTarget;
    public AiState state = AiState.Iddle;

	protected Health health;
	protected Animator animator;
    protected Drop drops;
    protected Transform[] targets;
	protected AllianceManager manager;

    public GameObject hitParticle;
    public GameObject deathParticle;
    public GameObject target;

    /// <summary>
    /// When health falls below this value, the enemy dies even if health is still above zero.
    /// </summary>
    public int healthValueDeathTreshold;

	/// <summary>
	/// The state to restore once a ChangingPosition move ends; FetchNewPosition saves it.
	/// </summary>
	private AiState previousState;

    /// <summary>
    /// Seconds spent in Attacking since the last reposition, counted in 0.6 steps by UpdateAI.
    /// </summary>
    private float attackingTime = 0;
    private bool dead;
    
    
    public virtual void Start(){
		control = GetComponent<AICharacterControl> ();
		health = GetComponent<Health> ();
		animator = GetComponentInChildren<Animator> ();
		drops = GetComponent<Drop> ();

        // Needs child objects named EnemyAttackRange and EnemySight that carry a ColliderArea;
        // Setup registers the enter and exit callbacks for each.
        ColliderArea attackArea = transform.FindChild("EnemyAttackRange").GetComponent<ColliderArea>();
        attackArea.Setup(OnTriggerAttackAreaEnter,OnTriggerAttackAreaExit);

        ColliderArea sightArea = transform.FindChild("EnemySight").GetComponent<ColliderArea>();
        sightArea.Setup(OnTriggerEnemySightEnter, OnTriggerEnemySightExit);

		// Needs an object named Ministry that carries an AllianceManager; Death reports to it.
		manager = GameObject.Find ("Ministry").GetComponent<AllianceManager> ();
        Transform model = transform.FindChild("Model");
        model.gameObject.AddComponent<RootMotionApplier>();
		// The child health-bar components read this enemy's Health to set their scale and colour.
		GetComponentInChildren<ChangeScaleByComponent> ().value = health;
		GetComponentInChildren<ChangeColorByComponent> ().value = health;

		// A target assigned before Start becomes the first navigation destination.
		if(target != null){
                control.SetTarget(target.transform.position);
		}
        GetComponent<NavMeshAgent>().enabled = true;
        
		
        // State is GoingToLane here when SetLaneTargets ran before Start; FetchNearestLane then
        // picks the first waypoint.
        if (state == AiState.GoingToLane)
                FetchNearestLane();
		
        
        // UpdateAI runs at a fixed 0.6-second rate, which is what the attacking timer counts.
        InvokeRepeating("UpdateAI", 0, 0.6f);
	}
    /// <summary>
    /// A null or empty array is ignored, so the state and the previous waypoints stay as they are.
    /// </summary>
    public void SetLaneTargets(Transform[] targets)
    {
        if (targets != null && targets.Length > 0)
        {
            state = AiState.GoingToLane;
            this.targets = targets;
        }
    }

    public virtual void UpdateAI(){
        // Looks up the Player-tagged object on every tick until one is found.
        if (player == null)
        {
            GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            if (playerObject != null)
                player = playerObject.transform;
        }
        if (state == AiState.GoingToLane)
        {
            //increase currentLaneTarget when target if is near
            if (currentLaneTarget < targets.Length && targets[currentLaneTarget] != null && Vector3.Distance(targets[currentLaneTarget].position, transform.position) < 5f)
            {
                // Advances to the next waypoint. With 3 waypoints, reaching index 2 makes the
                // index 3, and the enemy goes Iddle without a new destination.
                currentLaneTarget++;
                if(currentLaneTarget >= targets.Length)
                {
                    state = AiState.Iddle;
                    return;  
                }
                control.SetTarget(targets[currentLaneTarget].position);

            }
        }
        else if (state == AiState.Attacking)
        {
            //attacking navmesh-> update pos
            attackingTime += 0.6f;
            // With intervalToChangePosition 1, the second tick (1.2) passes this check.
            if (attackingTime > intervalToChangePosition)
            {
                // In 40% of cases the timer resets and the enemy keeps attacking from where it
                // stands. Otherwise it tries a new spot; if that spot is invalid, the timer is not
                // reset, so it tries again on the next tick.
                int chance = UnityEngine.Random.Range(0, 100);
                if( chance < 40)
                {
                    attackingTime = 0f;
                    return;
                }

                if(FetchNewPosition())
                    return;
            }

            // A destroyed AllyTarget compares equal to null, and a disabled one fails
            // isActiveAndEnabled; both end the attack.
            if (attackingTarget != null && attackingTarget.isActiveAndEnabled)
                LookToTarget(attackingTarget.transform.position);
            else
            {
                // FetchNearestLane switches to GoingToLane only when lane waypoints exist. Without
                // them the state falls back to Iddle only when no target object is set.
                TargetDestroyed();

                FetchNearestLane();

                if (target == null)
                    state = AiState.Iddle;
                
            }

        }
        else if (state == AiState.ChasingTarget)
        {
        }
        else if (state == AiState.ChangingPosition)
        {
            // An arrival radius of 0.9 units around the destination that FetchNewPosition chose.
            if(Vector3.Distance(control.target,transform.position) < 0.9f)
            {
                if (debugAI)
                    Debug.Log("Reached position, going back to previous state");
                state = previousState;
            }
        }else if(state == AiState.CapturingFlag)
        {
            // Assumes target carries a Flag. Once the Ministry owns it, the enemy goes back to its
            // lane.
            if (target)
            {
                Flag flag = target.GetComponent<Flag>();
                if (flag.side == Side.Ministry)
                {
                    FetchNearestLane();
                }

            }
            else{
                state = AiState.Iddle;
            }
        }
        else if (state == AiState.Iddle)
        {
            // Each idle tick, a 5% chance to wander; otherwise, when lanes exist, a 10% chance to
            // resume them, about 9.5% of ticks overall.
            float random = UnityEngine.Random.value;
            if (random < 0.05f)
            {
                FetchNewPosition();
            }
			else if (targets != null && targets.Length > 0 && UnityEngine.Random.value < 0.1f)
            {
				FetchNearestLane();
			}
        }

    }

    /// <summary>
    /// Tries a random nearby destination. On success it saves the current state, resets the attack
    /// timer and switches to ChangingPosition; it returns false when control rejects the point.
    /// </summary>
    private bool FetchNewPosition()
    {
        // The integer Random.Range excludes its upper bound, so each offset is -6..5 units on x
        // and z.
        Vector3 position = transform.position + new Vector3(UnityEngine.Random.Range(-6, 6), 0, UnityEngine.Random.Range(-6, 6));

        if (control.isValidTarget(position))
        {
            if (debugAI)
                Debug.Log("Attacking time reached, changing position");
            previousState = state;
            attackingTime = 0;
            state = AiState.ChangingPosition;
            control.SetTarget(position);
            return true;
        } 
        return false;
    }

    public virtual void LookToTarget(Vector3 position)
    {
        transform.LookAt(position);
    }

    /// <summary>
    /// Hit particles follow the enemy when attachHitParticle is set; otherwise they stay at the hit
    /// point.
    /// </summary>
    public void TakeDamage(float damagePerShot, Vector3 hitPoint)
    {
        health.value -= damagePerShot;
        if(hitParticle != null)
        {
            GameObject particle = Instantiate(hitParticle);
            particle.transform.position = hitPoint;
            if (attachHitParticle)
                particle.transform.parent = transform;

        }
        // For example, with a threshold of 20, a hit leaving health at 15 kills the enemy.
        if (health.value <= 0 || (health.value < healthValueDeathTreshold && gameObject != null))
        {

            Death();
        }

    }
    protected void Death()
    {
        // Hits in the same frame as the death come before the deferred Destroy; death runs once.
        if (dead)
            return;
        dead = true;
        if (deathParticle != null)
        {
            // The spawned instance replaces the prefab reference in deathParticle.
            deathParticle = Instantiate(deathParticle);
            deathParticle.transform.position = transform.position;
            deathParticle.transform.rotation = transform.rotation;
        }
        if (drops != null)
            drops.DoDrop();

        // Destroying the root removes the whole hierarchy this enemy belongs to.
        Destroy(transform.root.gameObject);
        // Lowers the manager's spawn count by one for this death.
        manager.UpdateSpawn(-1);
    }

	/// <summary>
	/// Searches forward from currentLaneTarget, stopping at the first null entry, and takes the
	/// closest waypoint. Waypoints before the current index are never picked, unless the index has
	/// run past the end, which restarts it at 0. Example: current index 1 and distances 8, 3, 10
	/// for indices 1..3 pick index 2.
	/// </summary>
	private void FetchNearestLane()
	{
        if (targets == null || targets.Length == 0)
            return;
        if (currentLaneTarget >= targets.Length)
            currentLaneTarget = 0;
        float minDist = float.MaxValue;
        for (int i = currentLaneTarget; i < targets.Length && targets[i] != null; i++)
        {
            float dist = Vector3.Distance(targets[i].transform.position, transform.position);
            if(dist < minDist)
            {
                minDist = dist;
                currentLaneTarget = i;
            }
        }
        state = AiState.GoingToLane;
        control.SetTarget(targets[currentLaneTarget].position);
    }

    /// <summary>
    /// Starts a chase toward the position where the ally was seen, and only when nothing is being
    /// attacked yet.
    /// </summary>
    protected virtual void OnTriggerEnemySightEnter(Collider other)
    {
        AllyTarget target = other.GetComponentInParent<AllyTarget>();
        if (target != null && attackingTarget == null)
        {
            control.SetTarget(other.transform.position);
            state = AiState.ChasingTarget;
            
            if(debugAI)
                Debug.Log("Entering sight. Chasing Target");
        }

    }
    /// <summary>
    /// Any exit reported by the sight area while chasing or attacking sends the enemy back to its
    /// lane.
    /// </summary>
    protected virtual void OnTriggerEnemySightExit(Collider other)
    {
        if (state == AiState.ChasingTarget || state == AiState.Attacking)
        {
            FetchNearestLane();
            if (debugAI)
                Debug.Log("Lost sight. Going to Lane");
        }

    }
    /// <summary>
    /// An AllyTarget replaces the current one unless the current one's priority is higher. With a
    /// current priority of 2, a newcomer of 1 is ignored and one of 2 takes over. Entry is ignored
    /// while the enemy is changing position.
    /// </summary>
    protected virtual void OnTriggerAttackAreaEnter(Collider other)
    {
        AllyTarget target = other.GetComponentInParent<AllyTarget>();
        if ( target != null && state != AiState.ChangingPosition)
        {
            if (attackingTarget != null)
            {
                if (attackingTarget.priority > target.priority)
                    return;
            }
            // Clears the navigation target and stops the agent so the enemy holds its position
            // while it attacks.
            control.target = Vector3.zero;
            control.Stop();
            attackingTarget = target;
            state = AiState.Attacking;
            attackingTime = 0f;
            if (debugAI)
                Debug.Log("Attack area enter. Attacking Target: "+ target.gameObject);

        }
        else if (other.GetComponent<Flag>() != null)
        {
            Flag flag = other.GetComponent<Flag>();
            if( flag.side != Side.Ministry)
            {
                if (debugAI)
                    Debug.Log("Near Capture Flag, capturing.");

                control.SetTarget(flag.transform.position);
                // The flag becomes the target that CapturingFlag checks.
                this.target = other.gameObject;
                state = AiState.CapturingFlag;

            }
            

        }

    }

    /// <summary>
    /// When a Player leaves attack range, the enemy drops its attack target and chases toward the
    /// Player's position at the moment of exit.
    /// </summary>
    protected virtual void OnTriggerAttackAreaExit(Collider other)
    {
        Player player = other.GetComponentInParent<Player>();
        if (player != null && state != AiState.ChangingPosition)
        {
            control.SetTarget(other.transform.position);
            attackingTarget = null;
            state = AiState.ChasingTarget;
            if (debugAI)
                Debug.Log("Attack area exit. Chasing Player");
        }
    }

    /// <summary>
    /// The base version only clears attackingTarget; subclasses replace it to turn their weapons
    /// off.
    /// </summary>
    public virtual void TargetDestroyed()
    {
        attackingTarget = null;
    }

    /// <summary>
    /// Sets the state and the target but no destination; the ChasingTarget tick does nothing on its
    /// own.
    /// </summary>
    public void SetTarget(GameObject target)
    {
        state = AiState.ChasingTarget;
        this.target = target;
    }

    /// <summary>
    /// Enemies can capture any flag the Ministry does not own.
    /// </summary>
    public override bool CanCapture(Flag flag)
    {
        return flag.side != Side.Ministry;
    }
}
