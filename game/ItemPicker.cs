using UnityEngine;

public class ItemPicker : MonoBehaviour {
    Entity entity;
    public float pickDistance = 10;

    public RaycastHit mouseHit;
    float delta;

    // Use this for initialization
    void Start () {
        entity = GetComponent<Entity>();
        delta = 0;
	}
	
	// Update is called once per frame
	void Update () {
        delta += Time.deltaTime;
        // Casts the mouse ray at most twice a second. mouseHit keeps the last hit when the ray
        // misses.
        if(delta > 0.5)
        {
            delta = 0;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out mouseHit))
            {
                // The Entity here must also be a RaycastReceiver, or receiver is null.
                RaycastReceiver receiver = entity as RaycastReceiver;
                receiver.OnItemRaycast(mouseHit);
            }
        }
	}
}
