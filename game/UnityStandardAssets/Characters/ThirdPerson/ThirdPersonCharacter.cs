using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Turns the character toward the move and drives its Animator; the Animator's root motion
    /// carries the body.
    /// </summary>
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float turnSpeed = 360f;
        public bool isWalking { get; private set; }

        private Animator m_Animator;

        private void Start()
        {
            m_Animator = GetComponentInChildren<Animator>();
        }

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            Move(move, crouch, jump, true);
        }

        /// <summary>
        /// With step false the character only faces the move, without stepping.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump, bool step)
        {
            move.y = 0;
            if (move.magnitude > 1f) move.Normalize();
            if (!step)
            {
                if (move != Vector3.zero)
                    transform.rotation = Quaternion.LookRotation(move);
                move = Vector3.zero;
            }
            // the turn toward the move is in radians, scaled by turnSpeed degrees per second
            Vector3 local = transform.InverseTransformDirection(move);
            float turnAmount = Mathf.Atan2(local.x, local.z);
            transform.Rotate(0, turnAmount * turnSpeed * Time.deltaTime, 0);

            isWalking = move != Vector3.zero;
            m_Animator.SetFloat("Forward", local.z);
            m_Animator.SetBool("Crouch", crouch);
            m_Animator.SetBool("Jump", jump);
        }
    }
}
