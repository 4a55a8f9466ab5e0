using UnityEngine;

/// <summary>
/// Keeps the camera, with its own rotation, chasingDistance back from the followed transform.
/// </summary>
public class CameraFollower : MonoBehaviour {

    public float chasingDistance = 12f;
    public float normalDistance = 12f;
    public float healingPlayerDistance = 6f;

    private Transform followed;

    public void SetFollowed(Transform followed)
    {
        this.followed = followed;
    }

    void LateUpdate () {
        if (followed != null)
            transform.position = followed.position - transform.forward * chasingDistance;
    }
}
