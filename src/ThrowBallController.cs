/*
 * Lets the player flick a ball with mouse or touch. Pressing on the ball picks it, and releasing
 * over a collider at least 5 units away launches it on an arc toward the release point. The swipe
 * speed sets the flight time, flare, particle type and sound, and the throw lowers the ball
 * counter in GameManager's text. OnCollisionEnter reacts to the tag it hits, calling GameManager
 * and LevelManager. OnDisable resets the state, pose and tag so the object starts fresh when
 * enabled again.
 */
using UnityEngine;

public class ThrowBallController : MonoBehaviour
{
    [SerializeField]
    Rigidbody Ball;
    [SerializeField]
    private bool ballPicked;
    [SerializeField]
    private bool isUsed;
    /// <summary>
    /// Holds a flight time in seconds, not a speed: CalculateBallSpeed sets it between 0.32 and
    /// 0.95, and it is passed to CalculateVelocity as the duration.
    /// </summary>
    [SerializeField]
    private float BallSpeed;
    /// <summary>
    /// Swipe timing starts here when the ball is picked and is moved later by CountBeginningTime
    /// once the pointer first leaves the ball.
    /// </summary>
    [SerializeField]
    private float startTime;
    [SerializeField]
    private float diffTime;
    [SerializeField]
    private float swipeSpeed;
    /// <summary>
    /// Particle kind for tin hits: 2 for the fastest band and 1 for the others, so it stays 0 only
    /// until the first throw.
    /// </summary>
    private int particleType;
    /// <summary>
    /// Latch for CountBeginningTime: 0 lets the next moment the pointer leaves the ball restart the
    /// timing, and 1 blocks that until a release resets it to 0.
    /// </summary>
    [SerializeField]
    private int tempInt;
    [SerializeField]
    bool DetectedAndMovedOn = true;
    /// <summary>
    /// Set by the first collision with most tags, so only that first hit plays its effects;
    /// WoodObject and Slider hits leave it false and can repeat.
    /// </summary>
    private bool isBallCollided;

    private void Start()
    {
        Ball = GetComponent<Rigidbody>();
    }
    private void OnEnable()
    {
        // Only X and Z rotation are frozen while the ball waits; the launch clears every
        // constraint.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        gameObject.tag = "ball";
    }
    void Update()
    {
        LaunchBall();
        BallFolow();

    }
    void LaunchBall()
    {
        // Input is ignored unless GameManager reports a game in progress; the manager is found by
        // name on every frame.
        if (GameObject.Find("GameManager").GetComponent<GameManager>().GameInProgress == true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    if (hit.collider.gameObject == gameObject)
                    {
                        ballPicked = true;
                        startTime = Time.time;
                    }
                }
            }

            // isUsed blocks a second launch of the same ball until OnDisable clears it.
            if (Input.GetMouseButtonUp(0) && ballPicked == true && !isUsed)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    float dist = Vector3.Distance(transform.position, hit.point);
                    // Releases closer than 5 units cancel the pick without using up the ball.
                    if (dist >= 5)
                    {
                        Ball.transform.position = new Vector3(Ball.transform.position.x, Ball.transform.position.y, Ball.transform.position.z + .67f);
                        diffTime = Time.time - startTime;
                        // Example: a release 10 units away, 0.25 s after timing started, gives 40,
                        // which CalculateBallSpeed maps to a 0.38 s flight.
                        swipeSpeed = dist / diffTime;
                        CalculateBallSpeed(swipeSpeed);
                        Vector3 initialVelocity = CalculateVelocity(hit.point, transform.position, BallSpeed);
                        Ball.velocity = initialVelocity;
                        // A spin torque of 250000 about the ball's down axis; the constraints are
                        // cleared on the next line, before the physics step applies it.
                        Ball.AddTorque(-transform.up * 500 * 500);
                        Ball.constraints = RigidbodyConstraints.None;
                        isUsed = true;
                        startTime = 0;
                        if (GameObject.Find("GameManager").GetComponent<GameManager>().HowToPlay.activeInHierarchy == true)
                        {
                            GameObject.Find("GameManager").GetComponent<GameManager>().HowToPlay.SetActive(false);
                        }
                        BallCount();

                    }
                    else
                    {
                        ballPicked = false;
                    }
                    // Clearing the latch lets the next drag restart its timing when the pointer
                    // leaves the ball.
                    tempInt = 0;

                }
                else
                {
                    // A release over nothing cancels the pick like a short one.
                    ballPicked = false;
                    tempInt = 0;
                }

            }
        }
    }

    /// <summary>
    /// Lowers the on-screen count by one but never below zero, then lets LevelManager judge whether
    /// the level has failed.
    /// </summary>
    void BallCount()
    {
        int ballRemaining = 0;
        // TryParse leaves ballRemaining at 0 on text that is not a number, so the counter is then
        // left unchanged.
        int.TryParse(FindObjectOfType<GameManager>().BallText.text, out ballRemaining);
        if (ballRemaining!= 0)
        {
            FindObjectOfType<GameManager>().BallText.text =( ballRemaining- 1).ToString();
        }
       
        // The key is built from the saved level, so CurrentLevel 4 reads "Level4Ball"; an unset
        // key reads as 0 and skips the check.
        if (PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("CurrentLevel") + "Ball") != 0)
        {
            FindObjectOfType<LevelManager>().CheckLevelFailed();
        }
    }

    /// <summary>
    /// While the button is held, a pick whose ray hits anything other than the ball restarts the
    /// timing once, so the swipe speed covers only the drag after leaving the ball.
    /// </summary>
    void BallFolow()
    {
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100f))
            {
                if (hit.collider.gameObject == gameObject)
                {
                    DetectedAndMovedOn = true;

                }
                else if (ballPicked)
                {
                    DetectedAndMovedOn = false;
                    CountBeginningTime();

                }
            }
        }
    }
    void CountBeginningTime()
    {
        if (tempInt == 0)
        {
            tempInt = 1;
            startTime = Time.time;
        }
    }

    /// <summary>
    /// Finds the launch velocity that reaches the target in duration seconds under Physics.gravity.
    /// The horizontal part is distance over time, and the vertical part adds g*t/2 to cancel the
    /// drop. Example: a target 10 units away, level with the ball, with t 0.5 and gravity -9.81,
    /// gives 20 horizontally and 2.45 upward.
    /// </summary>
    Vector3 CalculateVelocity(Vector3 target, Vector3 orign, float duration)
    {
        Vector3 distance = target - orign;
        Vector3 distanceXZ = distance;
        distanceXZ.y = 0f;

        float Sy = distance.y;
        float Sxz = distanceXZ.magnitude;

        float Vxz = Sxz / duration;
        float Vy = Sy / duration + 0.5f * Mathf.Abs(Physics.gravity.y) * duration;

        Vector3 result = distanceXZ.normalized;
        result *= Vxz;
        result.y = Vy;

        return result;
    }

    /// <summary>
    /// Maps swipe speed to flight time in bands, so faster swipes give shorter flights. Speeds of
    /// 32 and above also play the fast sound, and 45 and above shows the Flare child and selects
    /// particle type 2. Anything below 8, negatives included, gets 0.95 s.
    /// </summary>
    float CalculateBallSpeed(float velocity)
    {
        if (velocity >= 45)
        {
            BallSpeed = .32f;
            transform.Find("Flare").gameObject.SetActive(true);
            particleType = 2;
            SoundController(1);

        }
        else if (velocity >= 40 && velocity < 45)
        {
            BallSpeed = .38f;
            SoundController(1);
            particleType = 1;
        }
        else if (velocity >= 32 && velocity < 40)
        {
            BallSpeed = .45f;
            SoundController(1);
            particleType = 1;
        }
        else if (velocity >= 26 && velocity < 32)
        {
            BallSpeed = .55f;
            particleType = 1;
        }
        else if (velocity >= 20 && velocity < 26)
        {
            BallSpeed = .65f;
            particleType = 1;
        }
        else if (velocity >= 16 && velocity < 20)
        {
            BallSpeed = .75f;
            particleType = 1;
        }
        else if (velocity >= 8 && velocity < 16)
        {
            BallSpeed = .85f;
            particleType = 1;
        }
        else
        {
            BallSpeed = .95f;
            particleType = 1;
        }

        return BallSpeed;


    }
    void OnCollisionEnter(Collision col)
    {
        // The tin branch stands apart from the chain below, but it sets isBallCollided, so none of
        // the later branches run on the same hit.
        if (isBallCollided == false && col.gameObject.tag == "tin")
        {
            isBallCollided = true;

            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(particleType, transform.position);
            SoundController(3);

        }
      
        // Untagging the bonus tin stops later balls from claiming it again; the hit asks
        // GameManager for another ball and adds one to the counter.
        if (isBallCollided == false && col.gameObject.tag == "BonusTin")
        {      
            col.gameObject.tag = "Untagged";
            isBallCollided = true;
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(particleType, transform.position);
            SoundController(3);
            GameObject.Find("GameManager").GetComponent<GameManager>().GeneratePoolBall();
            int ballRemaining = 0;
            int.TryParse(FindObjectOfType<GameManager>().BallText.text, out ballRemaining);
            FindObjectOfType<GameManager>().BallText.text = (ballRemaining+1).ToString() ;

        }
        else if (isBallCollided == false && col.gameObject.tag == "Wood")
        {
            isBallCollided = true;
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(1, transform.position);
            SoundController(2);

        }
        else if (isBallCollided == false && col.gameObject.tag == "WoodObject")
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(1, transform.position);
            SoundController(2);

        }
        else if (isBallCollided == false && col.gameObject.tag == "Slider")
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(1, transform.position);
            transform.Find("Flare").gameObject.SetActive(false);
            SoundController(6);

        }
        else if (isBallCollided == false && col.gameObject.tag == "Bomb")
        {
            isBallCollided = true;
            Vector3 explosionPos = col.transform.position;
            // Every rigidbody within 1 unit of the bomb gets an impulse of 3 with radius 3 and an
            // upward modifier of 0.11; the bomb is then hidden.
            Collider[] colliders = Physics.OverlapSphere(explosionPos, 1);
            foreach (Collider hit in colliders)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb != null)
                    rb.AddExplosionForce(3, explosionPos, 3, 0.11f, ForceMode.Impulse);

            }
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(3, transform.position);
            SoundController(4);
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 2f, .1f, 1f);
            col.gameObject.SetActive(false);

        }
        else if (isBallCollided == false && col.gameObject.tag == "AirBomb")
        {
            // The air bomb is untagged so it cannot trigger twice and is reported to LevelManager
            // like a fallen tin.
            col.gameObject.tag = "Untagged";
            isBallCollided = true;
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(3, transform.position);
            SoundController(4);
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2f, 2f, .1f, 1f);           
            FindObjectOfType<LevelManager>().TinDownDetection();
            col.gameObject.SetActive(false);
        }
        else if (isBallCollided == false && col.gameObject.tag == "Table")
        {
            isBallCollided = true;
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(1, transform.position);
        }
        else if (isBallCollided == false && col.gameObject.tag == "Plate")
        {
            // The plate is untagged, made invisible and stripped of both colliders at once, so it
            // needs a MeshRenderer, MeshCollider and BoxCollider. Its children are then shown, it
            // is reported as a downed tin, and the plate and its children are destroyed 0.5 s
            // later.
            col.gameObject.tag = "Untagged";
            isBallCollided = true;
            GameObject.Find("GameManager").GetComponent<GameManager>().GenerateParticle(1, transform.position);
            col.gameObject.GetComponent<MeshRenderer>().enabled = false;
            col.gameObject.GetComponent<MeshCollider>().enabled = false;
            col.gameObject.GetComponent<BoxCollider>().enabled = false;           
            FindObjectOfType<LevelManager>().TinDownDetection();
            SoundController(5);
            
            foreach (Transform child in col.transform)
            {
                child.gameObject.SetActive(true);
            }
            Destroy(col.gameObject,.5f);
               
        }

    }
    
    /// <summary>
    /// Sound codes: 1 fast throw, 2 random wood clip, 3 random can clip, 4 explosion, 5 random
    /// break clip, 6 the second can clip; any other code plays nothing. Every clip comes from
    /// GameManager and plays on this ball's single AudioSource, so a new sound cuts off the one
    /// before it.
    /// </summary>
    void SoundController(int soundType)
    {
        switch (soundType)
        {
            case 1:
                GetComponent<AudioSource>().clip = FindObjectOfType<GameManager>().FastBallImpact;
                GetComponent<AudioSource>().Play();
                break;

            case 2:
                GetComponent<AudioSource>().clip = FindObjectOfType<GameManager>().WoodImpact[Random.Range(0, FindObjectOfType<GameManager>().WoodImpact.Length)];
                GetComponent<AudioSource>().Play();
                break;

            case 3:
                GetComponent<AudioSource>().clip = FindObjectOfType<GameManager>().CanImpact[Random.Range(0, FindObjectOfType<GameManager>().CanImpact.Length)];
                GetComponent<AudioSource>().Play();
                break;

            case 4:
                GetComponent<AudioSource>().clip = FindObjectOfType<GameManager>().ExplosionImpact;
                GetComponent<AudioSource>().Play();
                break;
            case 5:
                GetComponent<AudioSource>().clip = FindObjectOfType<GameManager>().BrokeImpact[Random.Range(0, FindObjectOfType<GameManager>().BrokeImpact.Length)];
                GetComponent<AudioSource>().Play();
                break;
            case 6:
                GetComponent<AudioSource>().clip = FindObjectOfType<GameManager>().CanImpact[1];
                GetComponent<AudioSource>().Play();

                break;
        }
    }
    private void OnDisable()
    {
        // The tag check limits the reset to a ball tagged in OnEnable, and the reset clears that
        // tag. The fixed local position and -90° X rotation restore a set start pose, and Sleep
        // halts any leftover motion.
        if (gameObject.tag == "ball")
        {
            gameObject.tag = "Untagged";
            transform.Find("Flare").gameObject.SetActive(false);
            isBallCollided = false;
            ballPicked = false;
            isUsed = false;
            BallSpeed = 0;
            tempInt = 0;
            transform.localPosition = new Vector3(-5.325f, -.009f, -7.94121f);
            transform.rotation = Quaternion.Euler(-90, 0, 0);
            GetComponent<Rigidbody>().Sleep();

        }

    }

}
