using UnityEngine;

/// <summary>
/// Minimap marker of an object. An inactive marker is not shown on the map.
/// </summary>
[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour {

	public bool isActive = true;
}
