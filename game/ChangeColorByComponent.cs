using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colours the bar's Image from red when empty to green when full.
/// </summary>
public class ChangeColorByComponent : MonoBehaviour {

    public Value value;

    void Update () {
        if (value != null)
            GetComponent<Image>().color = Color.Lerp(Color.red, Color.green, value.percentage);
    }
}
