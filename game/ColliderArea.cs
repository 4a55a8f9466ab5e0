using UnityEngine;
using System;

/// <summary>
/// Hands this object's trigger events to the handlers given by Setup.
/// </summary>
public class ColliderArea : MonoBehaviour {

    private Action<Collider> enter;
    private Action<Collider> exit;

    public void Setup(Action<Collider> enter, Action<Collider> exit)
    {
        this.enter = enter;
        this.exit = exit;
    }

    void OnTriggerEnter(Collider other)
    {
        enter(other);
    }

    void OnTriggerExit(Collider other)
    {
        exit(other);
    }
}
