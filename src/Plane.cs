/*
 * Catches objects that fall into this trigger: anything tagged as a ball, can, bomb or wood is
 * deactivated, and "tin" and "Wood" objects are also reported to LevelManager as knocked down.
 */
using UnityEngine;

public class Plane : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}
    void OnTriggerEnter(Collider col)
    {
        // Objects with any other tag pass through untouched.
        switch(col.tag)
        {
            case "ball":
                col.gameObject.SetActive(false);
                break;
            case "tin":
                col.gameObject.SetActive(false);
                FindObjectOfType<LevelManager>().TinDownDetection();
                break;
            case "BonusTin":
                col.gameObject.SetActive(false);
                break;
            case "Bomb":
                col.gameObject.SetActive(false);
                break;
            case "AirBomb":
                col.gameObject.SetActive(false);
                break;
            case "Wood":
                col.gameObject.SetActive(false);
                FindObjectOfType<LevelManager>().TinDownDetection();
                break;
            case "WoodObject":
                col.gameObject.SetActive(false);
                break;

        }


    }
}
