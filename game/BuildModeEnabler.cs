using UnityEngine;

/// <summary>
/// Turns the player's build mode on and off, by B or by the menu's button.
/// </summary>
public class BuildModeEnabler : MonoBehaviour {

    public Player player;

    void Update () {
        if (Input.GetKeyDown(KeyCode.B))
        {
            Toggle();
        }
    }

    public void Toggle()
    {
        player.BuildMode = !player.BuildMode;
    }
}
