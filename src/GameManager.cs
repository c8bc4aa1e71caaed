/*
 * Runs one level's play loop. On start it reads the level's limits from PlayerPrefs keys built as
 * "Level" plus the level number, fills the guide panel, and starts repeating invokes that bring
 * balls and bombs into play. Balls, bombs and particle effects are reused from lists: the first
 * inactive item is switched on and placed. Bombs launch only after closing the guide panel sets
 * GameInProgress. StarCalculator turns remaining balls or remaining time into one to three stars,
 * plays one delayed sound per star, and keeps the best star count. A LevelManager on the same
 * object supplies the level number, the time left and the infinite-ball flag.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameManager : MonoBehaviour
{

    [Header("Beginning Guide")]
    [SerializeField] private Text BeginningTargetText;
    [SerializeField] private Text BeginningTimerText;
    [SerializeField] private GameObject BeginningTimerInfinity;
    [SerializeField] private Text BeginningBallText;
    [SerializeField] private GameObject BeginningBallInfinity;
    /// <summary>
    /// Gates all three bomb launchers. It stays false while the guide panel is open and becomes
    /// true only in BeginningGuideCloseButtonPressed.
    /// </summary>
    public bool GameInProgress;



    public Text TargetText;
    public Text TimerText;
    public Text BallText;
    [SerializeField] private GameObject BeginningGuidePanel;



    public GameObject LevelCompletePanel;
    public GameObject LevelFailedPanel;
    public GameObject PauseContainer;
    public GameObject GetAChanceContainer;
    public GameObject HowToPlay;



    [SerializeField] private GameObject ball;
    /// <summary>
    /// Pool of ball objects, assigned in the inspector rather than instantiated here.
    /// GeneratePoolBall activates the first inactive entry.
    /// </summary>
    public System.Collections.Generic.List<GameObject> balls = new System.Collections.Generic.List<GameObject>();



    [Header("Ball Initialization")]
    public int ballNeeded;
    /// <summary>
    /// Starts at 1, so InitializeBall activates one ball fewer than ballNeeded. For example, with
    /// ballNeeded 3 the counter goes 1→2→3 and the invoke is then cancelled.
    /// </summary>
    [SerializeField] private int ballInitialized = 1;

    [Header("All Sound References")]
    public AudioClip FastBallImpact;
    public AudioClip ExplosionImpact;
    public AudioClip[] WoodImpact;
    public AudioClip[] CanImpact;
    public AudioClip[] BrokeImpact;


    [SerializeField] private GameObject AirBomb;
    [SerializeField] private Transform[] AirBombPositions;
    public System.Collections.Generic.List<GameObject> AirBombList = new System.Collections.Generic.List<GameObject>();


    [SerializeField] private GameObject SlidingBomb;
    [SerializeField] private Transform[] SlidingBombPositions;
    public System.Collections.Generic.List<GameObject> SlidingBombList = new System.Collections.Generic.List<GameObject>();


    [SerializeField] private GameObject LowerBomb;
    [SerializeField] private Transform[] LowerBombPositions;
    public System.Collections.Generic.List<GameObject> LowerBombList = new System.Collections.Generic.List<GameObject>();


    public System.Collections.Generic.List<GameObject> SlowSmoke = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> SpeedSmoke = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> Explosion = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> ThrowPoints = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> CansToThrow = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Last index chosen by findingUniqueNumber. Sliding and lower bombs share it, so the no-repeat
    /// rule spans both launchers.
    /// </summary>
    [SerializeField] private int oldNum;
    [SerializeField] private int newNum;




    // Start is called before the first frame update
    void Start()
    {
        // CurrentLevel 1001 skips all setup: no balls, bombs, texts, guide panel or music are
        // started.
        if (PlayerPrefs.GetInt("CurrentLevel") == 1001)
        {
            //do nothing
        }
        else
        {
            // The ball, can and time keys use LevelManager.currentLevel, while the bomb keys below
            // use the stored "CurrentLevel" value.
            if (PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Ball") != 0)
            {
                ballNeeded = PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Ball");
            }
            else
            {
                // A 0, which is also what GetInt returns for a missing key, means the level has no
                // ball limit.
                GetComponent<LevelManager>().InfiniteBallsLevel = true;
            }


            // First attempt after 0.1 s, then one attempt per second until InitializeBall cancels
            // itself.
            InvokeRepeating("InitializeBall", 0.1f, 1f);///ball generation

            if (PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("CurrentLevel") + "Bomb") != 0)
            {
                GenerateAirBomb(); //Air Bomb Generation
                // The int overload of Random.Range excludes its max, so the interval is 2 or 3
                // seconds. It is chosen once, so the interval stays fixed for the whole level.
                InvokeRepeating("LaunchAirbomb", 1.5f, Random.Range(2, 4));
            }

            if (PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("CurrentLevel") + "SlidingBomb") != 0)
            {
                GenerateSlideBomb(); //Sliding Bomb Generation
                InvokeRepeating("LaunchSlidingbomb", 1.5f, Random.Range(2, 4));
            }

            if (PlayerPrefs.GetInt("Level" + PlayerPrefs.GetInt("CurrentLevel") + "LowerBomb") != 0)
            {
                GenerateLowerBomb();
                // Interval is 1 or 2 seconds, fixed for the level.
                InvokeRepeating("LaunchLowerbomb", 1.5f, Random.Range(1, 3));

            }


            TargetText.text = PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Can").ToString();
            // StarCalculator later parses this text as the balls remaining, so whatever updates it
            // during play drives the ball-based star score.
            BallText.text = ballNeeded.ToString();

            SetBeginningValues();



            // The panel stays open until BeginningGuideCloseButtonPressed, and no bomb launches
            // before then.
            BeginningGuidePanel.SetActive(true);

            if (PlayerPrefs.GetInt("Music") == 0)
            {
                // Finds the object named "Canvas" by name and plays its AudioSource when the Music
                // preference is 0.
                GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
            }

        }






    }

    void InitializeBall()
    {

        // On infinite-ball levels the invoke is never cancelled, and every second it tries to
        // activate another inactive ball.
        if (GetComponent<LevelManager>().InfiniteBallsLevel)
        {
            GeneratePoolBall();
        }
        else
        {
            if (ballInitialized < ballNeeded)
            {
                GeneratePoolBall();

            }
            else
            {
                CancelInvoke("InitializeBall");
            }

        }

    }


    /// <summary>
    /// Scans in order and stops at the first inactive ball. The counter rises only when a ball is
    /// actually activated. If every ball is already active, nothing changes and the next invoke
    /// tries again.
    /// </summary>
    public void GeneratePoolBall()
    {
        //run an array of Balls, if we find any item which is not active , we activate it.
        for (int i = 0; i < balls.Count; i++)
        {
            if (!balls[i].activeInHierarchy)
            {
                balls[i].SetActive(true);
                ballInitialized++;
                break;
            }
        }

    }

    public void GenerateAirBomb()
    {
        // Creates a fixed pool of 12 inactive instances. At most 12 air bombs can be active at
        // once, and a launch finds nothing to use while all are active.
        for (int i = 0; i < 12; i++)
        {
            GameObject obj = Instantiate(AirBomb);
            AirBombList.Add(obj);
            obj.SetActive(false);
        }
    }


    public void GenerateSlideBomb()
    {
        for (int i = 0; i < 12; i++)
        {
            GameObject obj = Instantiate(SlidingBomb);
            SlidingBombList.Add(obj);
            obj.SetActive(false);
        }
    }


    public void GenerateLowerBomb()
    {
        for (int i = 0; i < 12; i++)
        {
            GameObject obj = Instantiate(LowerBomb);
            LowerBombList.Add(obj);
            obj.SetActive(false);
        }
    }


    public void LaunchAirbomb()
    {
        if (GameInProgress)
        {
            for (int i = 0; i < AirBombList.Count; i++)
            {
                if (!AirBombList[i].activeInHierarchy)
                {
                    AirBombList[i].SetActive(true);
                    // Picks a random spawn point on each launch, and the same point may repeat.
                    // Sliding and lower bombs avoid repeats instead.
                    AirBombList[i].transform.position = AirBombPositions[Random.Range(0, AirBombPositions.Length)].position;
                    break;
                }
            }
        }

    }


    public void LaunchSlidingbomb()
    {
        if (GameInProgress)
        {

            for (int i = 0; i < SlidingBombList.Count; i++)
            {
                if (!SlidingBombList[i].activeInHierarchy)
                {
                    SlidingBombList[i].SetActive(true);
                    // Sets newNum to an index different from the previous pick, then uses it for
                    // the position.
                    findingUniqueNumber(SlidingBombPositions.Length);
                    SlidingBombList[i].transform.position = SlidingBombPositions[newNum].position;
                    SlidingBombList[i].transform.rotation = Quaternion.Euler(0, 0, 90);


                    break;
                }
            }
        }

    }

    /// <summary>
    /// Draws again until the result differs from oldNum, then records it. For example, with oldNum
    /// 2, a draw of 2 retries, and a later draw of 0 sets both fields to 0. oldNum starts at its
    /// serialized value, so the first pick also avoids that index.
    /// </summary>
    private void findingUniqueNumber(int maxLimit)
    {
        newNum = Random.Range(0, maxLimit);

        if (newNum == oldNum)
        {
            findingUniqueNumber(maxLimit);
        }
        else
        {
            oldNum = newNum;
        }

    }



    public void LaunchLowerbomb()
    {
        if (GameInProgress)
        {
            for (int i = 0; i < LowerBombList.Count; i++)
            {
                if (!LowerBombList[i].activeInHierarchy)
                {
                    findingUniqueNumber(LowerBombPositions.Length);

                    LowerBombList[i].transform.position = LowerBombPositions[newNum].position;

                    LowerBombList[i].SetActive(true);
                    LowerBombList[i].transform.position = LowerBombPositions[newNum].position;
                    LowerBombList[i].transform.rotation = Quaternion.Euler(0, 90, 0);
                    // Up to level 50, a lower bomb gets only an upward force of 500–619. Above
                    // level 50 it also gets a sideways force of −100 to 99 and a spin of 600 along
                    // this object's forward axis.
                    if (GetComponent<LevelManager>().currentLevel <= 50)
                    {
                        LowerBombList[i].GetComponent<Rigidbody>().AddForce(new Vector3(0, Random.Range(500, 620), 0));
                    }
                    else if (GetComponent<LevelManager>().currentLevel > 50)
                    {

                        LowerBombList[i].GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-100, 100), Random.Range(500, 620), 0));
                        LowerBombList[i].GetComponent<Rigidbody>().AddTorque(transform.forward * 600);
                    }
                    break;
                }
            }
        }

    }


    /// <summary>
    /// Type 1 is slow smoke, 2 is speed smoke and 3 is explosion; any other value does nothing.
    /// Each case activates the first idle effect in its list at Pos, and shows nothing if all are
    /// in use.
    /// </summary>
    public void GenerateParticle(int ParticleType, Vector3 Pos)
    {
        switch (ParticleType)
        {
            case 1:
                for (int i = 0; i < SlowSmoke.Count; i++)
                {
                    if (!SlowSmoke[i].activeInHierarchy)
                    {
                        SlowSmoke[i].SetActive(true);
                        SlowSmoke[i].transform.position = Pos;
                        break;
                    }
                }
                break;

            case 2:
                for (int i = 0; i < SpeedSmoke.Count; i++)
                {
                    if (!SpeedSmoke[i].activeInHierarchy)
                    {
                        SpeedSmoke[i].SetActive(true);
                        SpeedSmoke[i].transform.position = Pos;
                        break;
                    }
                }
                break;
            case 3:
                for (int i = 0; i < Explosion.Count; i++)
                {
                    if (!Explosion[i].activeInHierarchy)
                    {
                        Explosion[i].SetActive(true);
                        Explosion[i].transform.position = Pos;
                        break;
                    }
                }

                break;
        }
    }


    private void SetBeginningValues()
    {
        // A stored limit of 0 shows the infinity icon instead of a number, matching the
        // infinite-ball rule in Start.
        if (PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Ball") == 0)
        {
            BeginningBallInfinity.SetActive(true);
            BeginningBallText.gameObject.SetActive(false);
        }

        else
        {
            BeginningBallInfinity.SetActive(false);
            BeginningBallText.gameObject.SetActive(true);
            // The "00" format pads to two digits, so 5 shows as "05".
            BeginningBallText.text = ballNeeded.ToString("00");
        }

        if (PlayerPrefs.GetFloat("Level" + GetComponent<LevelManager>().currentLevel + "Time") == 0)
        {
            BeginningTimerInfinity.SetActive(true);
            BeginningTimerText.gameObject.SetActive(false);
        }
        else
        {
            BeginningTimerInfinity.SetActive(false);
            BeginningTimerText.gameObject.SetActive(true);
            // The float time is rounded by the "00" format, so 45.6 shows as "46".
            BeginningTimerText.text = PlayerPrefs.GetFloat("Level" + GetComponent<LevelManager>().currentLevel + "Time").ToString("00");
        }
        BeginningTargetText.text = PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Can").ToString("00");
    }
    /// <summary>
    /// Starts play: hides the guide, enables bomb launches, tells SoundManager to start, and on
    /// level 1 also shows HowToPlay.
    /// </summary>
    public void BeginningGuideCloseButtonPressed()
    {
        BeginningGuidePanel.SetActive(false);
        GameInProgress = true;
        FindObjectOfType<SoundManager>().StartTheGame();

        if (PlayerPrefs.GetInt("CurrentLevel") == 1)
        {
            HowToPlay.SetActive(true);
        }
    }




    /// <summary>
    /// Activates the given star objects and sets StarScored. Levels with a ball limit are scored on
    /// balls left; levels without one are scored on time left.
    /// </summary>
    public void StarCalculator(GameObject Star1, GameObject Star2, GameObject Star3)
    {
        int StarScored = 0;
        if (PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Ball") != 0)
        {
            int ballRemaining;
            int ballLimit = PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Ball");
            // A text that is not an integer leaves ballRemaining at 0.
            int.TryParse(BallText.text, out ballRemaining);

            // A limit of 1 always earns three stars, whatever is left.
            if (ballLimit < 2)
            {
                Star1.SetActive(true);
                Star2.SetActive(true);
                Star3.SetActive(true);
                StarScored = 3;
            }

            else
            {



                // A limit of 2 earns three stars with any ball left, and two stars otherwise.
                if (ballLimit < 3)
                {
                    if (ballRemaining > 0)
                    {
                        //star3
                        Star1.SetActive(true);
                        Star2.SetActive(true);
                        Star3.SetActive(true);
                        StarScored = 3;
                    }


                    else
                    {
                        //star2
                        Star1.SetActive(true);
                        Star2.SetActive(true);
                        StarScored = 2;
                    }
                }

                // A limit of 3 or more earns 3 stars with more than one ball left, 2 with exactly
                // one, and 1 with none. A negative count matches no branch and leaves the score at
                // 0.
                if (ballLimit >= 3)
                {
                    if (ballRemaining > 1)
                    {
                        //star3
                        Star1.SetActive(true);
                        Star2.SetActive(true);
                        Star3.SetActive(true);
                        StarScored = 3;
                    }
                    else if (ballRemaining == 1)
                    {
                        //star2
                        Star1.SetActive(true);
                        Star2.SetActive(true);
                        StarScored = 2;
                    }

                    else if (ballRemaining == 0)
                    {
                        //star1
                        Star1.SetActive(true);
                        StarScored = 1;
                    }
                }

            }


        }
        else
        {
            //for time

            float timerMax = PlayerPrefs.GetFloat("Level" + GetComponent<LevelManager>().currentLevel + "Time");
            float timerRemaining = GetComponent<LevelManager>().LevelTime;

            // Doubles the fraction of time left, so more than half the time earns three stars.
            // Between 40% and 50% earns two, and less earns one. For example, 25 s left of 60
            // gives 83.3, which is two stars. With a stored time of 0, the result is Infinity
            // (three stars) or NaN (no branch, zero stars).
            float percentage = (timerRemaining / timerMax) * 200;


            if (percentage > 100)
            {
                //star3
                Star1.SetActive(true);
                Star2.SetActive(true);
                Star3.SetActive(true);
                StarScored = 3;
            }

            else if (percentage > 80 && percentage <= 100)
            {
                //star2
                Star1.SetActive(true);
                Star2.SetActive(true);
                StarScored = 2;
            }
            else if (percentage <= 80)
            {
                //star1
                Star1.SetActive(true);
                StarScored = 1;
            }

        }


        // Sound playback runs as a coroutine, so the stars are set immediately and the sounds
        // follow over time.
        StartCoroutine(StarSoundController(StarScored));


        // Saves only an improvement over the stored best. A missing key reads as 0, so any first
        // score above 0 is saved.
        if (StarScored > PlayerPrefs.GetInt("Level" + GetComponent<LevelManager>().currentLevel + "Star"))
        {
            PlayerPrefs.SetInt("Level" + GetComponent<LevelManager>().currentLevel + "Star", StarScored);
            PlayerPrefs.Save();
        }

    }


    /// <summary>
    /// Waits 1.5 s, then calls StarGiving once per star, 0.6 s apart. For example, 3 stars play at
    /// 1.5 s, 2.1 s and 2.7 s, and 0 stars play nothing.
    /// </summary>
    System.Collections.IEnumerator StarSoundController(int Star)
    {
        if (Star == 3)
        {
            yield return new WaitForSeconds(1.5f);
            FindObjectOfType<SoundManager>().StarGiving();
            yield return new WaitForSeconds(0.6f);
            FindObjectOfType<SoundManager>().StarGiving();
            yield return new WaitForSeconds(0.6f);
            FindObjectOfType<SoundManager>().StarGiving();
        }
        if (Star == 2)
        {
            yield return new WaitForSeconds(1.5f);
            FindObjectOfType<SoundManager>().StarGiving();
            yield return new WaitForSeconds(0.6f);
            FindObjectOfType<SoundManager>().StarGiving();

        }
        if (Star == 1)
        {
            yield return new WaitForSeconds(1.5f);
            FindObjectOfType<SoundManager>().StarGiving();
        }
    }

}
