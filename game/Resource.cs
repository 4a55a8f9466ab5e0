using UnityEngine;

/// <summary>
/// A named resource with a count, one by default.
/// </summary>
public class Resource : MonoBehaviour {

    public string resource;
    public int quantity = 1;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
