using UnityEngine;

/// <summary>
/// An Enemy with a turning torso and a MachineGun. While Attacking, each AI tick aims the gun at
/// the target's hitTarget and enables it. Leaving attack range or losing the target disables the
/// gun.
/// </summary>
public class RobotEnemy : Enemy {

    public float torsoRotationSpeed = 4f;
    private Transform root;
    private MachineGun weapon;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        root = transform.Find("Model/Armature/Root/torso");
        weapon = GetComponentInChildren<MachineGun>();
    }


    public override void UpdateAI()
    {
        base.UpdateAI();
        if (state == AiState.Attacking)
        {

            // Aims at hitTarget rather than the target's origin, so the shots go to the marked
            // point.
            weapon.transform.LookAt(attackingTarget.hitTarget);
            weapon.enabled = true;
        }
    }

    public override void LookToTarget(Vector3 position)
    {
        Vector3 lookDirection = position - transform.position;
        lookDirection.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookDirection);
        // Turns the torso toward the target on the horizontal plane, a fraction
        // torsoRotationSpeed*deltaTime of the remaining angle per call.
        root.rotation = Quaternion.Slerp(root.rotation, rotation, torsoRotationSpeed * Time.deltaTime);
    }

    protected override void OnTriggerAttackAreaExit(Collider other)
    {
        base.OnTriggerAttackAreaExit(other);
        // The gun turns off on any exit from attack range, even when the base method kept the
        // attack going.
        weapon.enabled = false;
    }

    public override void TargetDestroyed()
    {
        weapon.enabled = false;
    }
}
