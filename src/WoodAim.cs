/*
 * Swings the object between local Y rotations of 0 when it can attack and 90 when it cannot, at 4
 * degrees per frame. A ball entering its trigger while it can attack reports a downed tin.
 * Non-AutoRotate ones then swing away for 3 s, and AutoRotate ones flip state on a timer.
 */
using UnityEngine;

public class WoodAim : MonoBehaviour
{
    [SerializeField]
    bool AutoRotate;
    private bool CanAttack = true;

    private void Start()
    {
        if (AutoRotate)
        {
            // Random.Range with ints excludes the maximum, so the first flip comes after 1 s and
            // the flips repeat every 2 or 3 s.
            InvokeRepeating("ChangeRotation", Random.Range(1, 2), Random.Range(2, 4));
        }
    }

    void Update()
    {
        if (!CanAttack)
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0, 90f, 0), 4f);
        }
        if (CanAttack)
        {
            transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(0, 0, 0), 4f);
        }
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "ball" && CanAttack == true)
        {
            if (!AutoRotate)
            {
                CanAttack = false;
                Invoke("RotateAgain", 3);
            }
            GameObject.Find("GameManager").GetComponent<LevelManager>().TinDownDetection();

        }
    }

    void RotateAgain()
    {
        CanAttack = true;
    }

    void ChangeRotation()
    {

        if (CanAttack)
        {
            CanAttack = false;
        }
        else
        {
            CanAttack = true;
        }

    }

    void Temp()
    {
        InvokeRepeating("ChangeRotation", Random.Range(1, 3), Random.Range(2, 4));

    }
}
