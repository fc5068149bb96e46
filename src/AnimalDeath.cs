using UnityEngine;

public class AnimalDeath : MonoBehaviour {
	public GameObject ParentToSendMessage;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Private with no caller in this class, so it is presumably invoked by name, e.g. an animation
	/// event.
	/// </summary>
	private void sendMessageOfDeathToParent() {
		try {
			// Any exception, including a null reference, is swallowed, so failures go unreported.
			ParentToSendMessage.gameObject.GetComponent<Animal>().dieFunction();
		} catch {}
	}
}
