using UnityEngine;

/// <summary>
/// Minimap component which provides a container to hold map markers. This object must be the child of the Map Arrow object.
/// </summary>

[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup : MonoBehaviour {

	RectTransform _rectTransform; 
	public  RectTransform MarkerGroupRect { 				
		get{
			// The bool test also treats a destroyed component as missing, so the RectTransform is
			// fetched again.
			if (!_rectTransform) {
				_rectTransform = GetComponent<RectTransform> ();
			}
			return _rectTransform;
		}

	}
}
