using UnityEngine;

/// <summary>
/// An ObjectEntity that also takes damage only from a Player.
/// </summary>
public class RagdollEntity : ObjectEntity {

    public override bool CanTakeDamageFrom(Entity other)
    {
        return other is Player;
    }
}
