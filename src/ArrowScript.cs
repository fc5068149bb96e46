using UnityEngine;

public class ArrowScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter(Collision C)
    {
        // Layer 13 is the layer this script treats as an animal.
        if (C.gameObject.layer == 13)
        {
            Debug.Log("animal Hit");
        }
    }
}
