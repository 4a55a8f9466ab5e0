using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent (typeof (UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof(ThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour {
        public UnityEngine.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; }                 // the character we are controlling
        public Vector3 target;      

        public void Stop()
        {
            agent.Stop();
        }
        
        private void Start()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();

	        // The agent moves the position while the character handles turning.
	        agent.updateRotation = false;
	        agent.updatePosition = true;
        }


        private void Update()
        {
            // remainingDistance is only meaningful while on the NavMesh.
            if(!agent.isOnNavMesh) return;
            // Within stopping distance a zero move is passed so the character halts.
            if (agent.remainingDistance > agent.stoppingDistance)
                character.Move(agent.desiredVelocity, false, false);
            else
                character.Move(Vector3.zero, false, false);
        }

        public void SetTarget(Vector3 target)
        {
            this.target = target;
            // Resume undoes a previous Stop before the new destination is set.
            agent.Resume();
            agent.SetDestination(target);
        }

        public bool isValidTarget(Vector3 target){
            // Overwrites agent.path with the computed path and returns whether a path was found.
            return UnityEngine.NavMesh.CalculatePath(transform.position, target, UnityEngine.NavMesh.AllAreas, agent.path);
        }
    }
}
