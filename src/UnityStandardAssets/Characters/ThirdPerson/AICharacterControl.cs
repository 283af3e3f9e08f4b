using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public UnityEngine.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; } // the character we are controlling
        public Transform target;                                    // target to aim for
		
        private void Start()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<UnityEngine.NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();
						
	        // The agent moves the transform but never turns it.
	        agent.updateRotation = false;
	        agent.updatePosition = true;
        }

        private void Update()
        {
            if (target != null)
            {
				// Sent again every frame so a moving target is followed; with a null target the
				// last destination stays.
				agent.SetDestination(target.position);
            }

        }

        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
