/*
 * Marks an object enemies can attack, with an aim point and a priority.
 */
using UnityEngine;

public class AllyTarget : MonoBehaviour {

	public Transform hitTarget;
    public int priority = 0;
}
