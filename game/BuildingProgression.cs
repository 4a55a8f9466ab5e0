/*
 * Shows one stage prefab from items as a child named "building". The stage is chosen from
 * progression relative to totalTime, and the child is replaced, in edit mode too, only when the
 * stage index changes.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BuildingProgression : MonoBehaviour {

    [Range(0, 100)]
    public int progression = 0;
    public int totalTime = 100;
    public float currentTime = 0;
    public List<GameObject> items;

	private MeshRenderer meshRenderer;

	private int lastProgress;

	// Use this for initialization
	void Start () {
		// -1 matches no stage, so the first Update with progression below totalTime always builds
		// one.
		lastProgress = -1;
	}
	
	// Update is called once per frame
	void Update () {
		// Because progression stays below totalTime here, the index computed next stays below
		// items.Count.
		if (progression < totalTime) {
			// Scales progression into a stage index: with 4 items, progression 60 and totalTime
			// 100, this gives (int)(4*60/100) = 2.
			int newProgress = (int)((float)items.Count * progression / totalTime);

			if (newProgress != lastProgress) {
				Transform existing = null;
				if ((existing = transform.FindChild ("building")) != null) {
					// Inside the editor the old stage is removed at once with DestroyImmediate;
					// otherwise Destroy removes it at the end of the frame.
					if (Application.isEditor) {
						DestroyImmediate (existing.gameObject);	
					} else {
						Destroy (existing.gameObject);
					}
				}
				GameObject building = Instantiate (items [newProgress]);
				building.name = "building";
				building.transform.parent = transform;
				building.transform.localPosition = Vector3.zero;
				lastProgress = newProgress;
			}
		}
	}
}
