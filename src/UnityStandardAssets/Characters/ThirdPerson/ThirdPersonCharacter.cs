/*
 * Requires a capsule collider, an animator and a rigidbody on the same object; its empty Start
 * adds no behaviour.
 */
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof(UnityEngine.CapsuleCollider))]
    [RequireComponent(typeof(UnityEngine.Animator))]
    [RequireComponent(typeof(UnityEngine.Rigidbody))]
    public class ThirdPersonCharacter : MonoBehaviour
    {
        void Start()
        {
            
        }
    }
}
