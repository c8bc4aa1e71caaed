using UnityEngine;

/// <summary>
/// When disabled, its physics is put to sleep and it is retagged so Plane treats it as an
/// "AirBomb".
/// </summary>
public class SlidingBomb : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	void OnDisable()
	{
        GetComponent<Rigidbody>().Sleep();
		tag = "AirBomb";
	}
}
