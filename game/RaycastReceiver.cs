using UnityEngine;

/// <summary>
/// Receives what the ItemPicker's mouse ray hits.
/// </summary>
public interface RaycastReceiver {

    void OnItemRaycast(RaycastHit raycast);
}
