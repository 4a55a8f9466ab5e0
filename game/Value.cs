/*
 * Stores a named current and maximum value. Percentage is value divided by maxValue, or 0 when
 * maxValue isn't positive. Setting it scales by maxValue: with max 10, setting 0.5 gives value 5.
 */
using UnityEngine;

public class Value : MonoBehaviour {

    public string name;
    public float maxValue;
    public float value;
    // percentage getter doesn't divide by 0
    public virtual float percentage
    {
        get
        {
            return (maxValue > 0 ? value / maxValue : 0);
        }
        set
        {
            this.value = value * maxValue;
        }
    }

}
