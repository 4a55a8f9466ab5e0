using UnityEngine;

/// <summary>
/// An Enemy that fires its MachineGun and plays the "Shooting" animation while Attacking a live
/// target, and turns both off in every other state. It turns the body by passing the direction to
/// the target into the character's Move call.
/// </summary>
public class HumanoidEnemy : Enemy {

    private MachineGun weapon;
    public Transform rotationBase;

    public override void Start()
    {
        base.Start();
        weapon = GetComponentInChildren<MachineGun>();
    }

    public override void UpdateAI()
    {
        base.UpdateAI();
        if (state == AiState.Attacking)
        {
            if (attackingTarget)
            {
                LookToTarget(attackingTarget.transform.root.position);
                weapon.enabled = true;
                animator.SetBool("Shooting", true);
            }
            
        }
        else
        {
            weapon.enabled = false;
            animator.SetBool("Shooting", false);
        }
        
    }

    public override void LookToTarget(Vector3 position)
    {
        // The vector from rotationBase to the target is passed as the move direction.
        control.character.Move(position - rotationBase.position, false, false, false);
    }

    /// <summary>
    /// Unlike the base version, this keeps attackingTarget and only turns the gun off.
    /// </summary>
    public override void TargetDestroyed()
    {
        weapon.enabled = false;
    }
}
