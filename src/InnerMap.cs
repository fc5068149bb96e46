using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Minimap inner object component
/// Minimap component to geometrically transform a child object to create the mask map effect. The Inner map
/// must be inside a 3D -> Mask (UI) game object that<br> 
/// 1) provides a rectangular mask for this object,<br> 
/// 2) keeps reference to this object,in order to calculate the ratio to apply to the transform to maintain proportions. 
///  
/// </summary>
[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof(Image))]
public class InnerMap : MonoBehaviour {

	RectTransform _innerMapRect; 
	public  RectTransform InnerMapRect { 				
		get{
			if (!_innerMapRect) {
				_innerMapRect = GetComponent<RectTransform> ();
			}
			return _innerMapRect;
		}
		
	}

	/// <summary>
	/// Returns the smaller half-extent, so a circle of this radius fits inside the rect.
	/// </summary>
	public float getMapRadius(){
		Vector3[] corners = new Vector3[4];

		InnerMapRect.GetLocalCorners (corners);
		float mapRadius;
		// Corner 0 is bottom-left relative to the pivot. With a centered pivot, a 200 by 100 rect
		// gives (-100,-50) and a radius of 50.
		if(Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y)){
			mapRadius = Mathf.Abs (corners [0].x);
		}
		else{
			mapRadius = Mathf.Abs (corners [0].y);
		}
		return mapRadius;
	}
}
