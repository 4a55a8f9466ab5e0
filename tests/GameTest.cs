using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game through the start program with the commands that a user types.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Time.timeScale = 1;
        Engine.quit = false;
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.Execute(line);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static Transform Player => Find("Player").transform;

    /// <summary>Puts the mouse where a world point shows on the screen.</summary>
    protected static void Aim(Vector3 point)
    {
        Transform cam = Camera.main.transform;
        Vector3 local = Quaternion.Inverse(cam.rotation) * (point - cam.position);
        float pixels = Screen.height / 2 / Mathf.Tan(Camera.main.fieldOfView / 2 * Mathf.Deg2Rad) / local.z;
        Play(FormattableString.Invariant($"mouse {Screen.width / 2 + local.x * pixels:F0} {Screen.height / 2 + local.y * pixels:F0}"));
    }

    protected static Value SecondaryAmmo(GameObject owner) => Array.Find(owner.GetComponents<Value>(), v => v.name == "SecondaryAmmo");
}
