using UnityEngine;
using UnityEngine.UI; // Required when using Graphic * Image

/// <summary>
/// Minimap arrow object script that rotates the arrow's RectTransform.
/// </summary>

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow: MonoBehaviour {


	RectTransform _arrowRect; 
	public  RectTransform ArrowRect { 				
		get{
			// The lookup is cached after it first succeeds. While the RectTransform is missing,
			// every access repeats the lookup and logs the error.
			if (_arrowRect == null) {
				_arrowRect = GetComponent<RectTransform> ();
				if(_arrowRect == null){
					Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
				}
			}
			return _arrowRect;
		}

	}
	public void rotate(Quaternion quat){
		// This sets world rotation, so any rotation on a parent is overridden.
		ArrowRect.rotation = quat;
	}
}
