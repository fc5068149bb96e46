/*
 * Toggles the required Light on and off, holding each state for about time seconds measured in
 * frame deltas.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Light))]

public class WFX_LightFlicker : MonoBehaviour {

	// This function handles the light flickering

	private float timer = 0.0f;

	public float time = 0.05f;

	void Start(){
		timer = time;
		StartCoroutine("Flicker");
	}

	IEnumerator Flicker(){
		while(true){
			//Flickers the light
			GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
			do{
				timer -= Time.deltaTime;
				yield return null;
			}
			while(timer > 0);

			// Any overshoot is dropped; at 60 fps, 0.05 gives about three frames per state.
			timer = time;
		}

	}
}
