using UnityEngine;

/// <summary>
/// Shows value.percentage as the width of a bar.
/// </summary>
public class ChangeScaleByComponent : MonoBehaviour {

    public Value value;

    void Update () {
        if (value != null)
            transform.localScale = new Vector3(value.percentage, 1, 1);
    }
}
