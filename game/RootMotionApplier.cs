/*
 * Moves and turns the parent by the Animator's root motion, then snaps this child back to the
 * parent's origin.
 */
using UnityEngine;

public class RootMotionApplier : MonoBehaviour {

    void OnAnimatorMove()
    {
        // Sketchy
        Animator anim = GetComponent<Animator>();

        transform.parent.position += anim.deltaPosition;
        transform.parent.rotation *= anim.deltaRotation;
        

        transform.localPosition = Vector3.zero;
    }
}
