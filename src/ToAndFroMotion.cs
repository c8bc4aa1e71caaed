/*
 * Moves the object's local position back and forth between Pos1 and Pos2 at speed units per
 * second, reversing on arrival; MoveRight chooses which end it heads for first.
 */
using UnityEngine;

public class ToAndFroMotion : MonoBehaviour
{
    public Vector3 Pos1, Pos2;
    public bool MoveRight;
    public float speed;

    void Start()
    {

    }

    void Update()
    {
        if (MoveRight == true)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, Pos2, speed * Time.deltaTime);
            // MoveTowards lands exactly on the target instead of passing it, so this equality test
            // fires on arrival.
            if (transform.localPosition == Pos2)
            {
                MoveRight = false;
                Debug.Log("true");
            }

        }
        else if (MoveRight == false)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, Pos1, speed * Time.deltaTime);
            if (transform.localPosition == Pos1)
            {
                MoveRight = true;
                Debug.Log("false");

            }
        }
    }
}
