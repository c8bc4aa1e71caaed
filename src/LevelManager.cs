/*
 * Runs one play session. On wake it reads the chosen level from PlayerPrefs, turns on either the
 * two-player object (level 1001) or the challenge object with any stored time limit, and sets the
 * UI text for the saved language; Start then builds that level's prefab. Each frame,
 * TimeController counts the clock down and Update opens pause on Escape. Plane reports fallen cans
 * to TinDownDetection, which ends the level when the count reaches LevelTin, while the timer and
 * CheckLevelFailed lead to LevelFailedChecking, which offers retries through CheckingIfAChance,
 * GoForAnotherChance and UserPurchaseReward before LevelFailedProcess. The GameManager on the same
 * object holds the shared GameInProgress flag and the UI these steps read and write.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    [SerializeField]
    private GameObject DarkBG;
    [SerializeField]
    private GameObject[] Star;
    [SerializeField]
    private GameObject ChallengeLevel;
    [SerializeField]
    private GameObject P1vP2;

    [SerializeField]
    private GameObject Alarm;

    /// <summary>
    /// Number of counted objects needed to win, read in Start from the "Level{n}Can" pref;
    /// TinDownDetection compares TinKnocked against it.
    /// </summary>
    public int LevelTin;
    public int TinKnocked;

    public int currentLevel;
    public GameObject[] Level;

    [Header("Beginning Guide")]

    [SerializeField]
    private Text HitText;
    [SerializeField]
    private Text GemsText;
    /// <summary>
    /// Retries already taken this session, raised by one in UserPurchaseReward: 0 offers a video or
    /// 100 gems, 1 offers 250 gems, and 2 leads straight to the failed panel.
    /// </summary>
    [SerializeField]
    private int ChanceAvail;

    [Header("Language Text")]

    [SerializeField]
    private Text PauseHeadingText;
    [SerializeField]
    private Text InstructionHeadingText;
    [SerializeField]
    private Text InstructionStatementText;
    [SerializeField]
    private Text LevelCompleteText;
    [SerializeField]
    private Text LevelFailedText;
    [SerializeField]
    private Text FailedText;



    public bool InfiniteBallsLevel;
    public bool TimeLimit;
    /// <summary>
    /// Seconds left, loaded from "Level{n}Time"; TimeController counts it down and a bought time
    /// retry adds 30.
    /// </summary>
    public float LevelTime;


    /// <summary>
    /// Set when the clock runs out and cleared by a time retry; LevelFailedChecking treats it as a
    /// time failure.
    /// </summary>
    public bool isGameOver;

    /// <summary>
    /// Gems earned for the finished level; IncreaseGems counts GemsAddedInScoreboard up one at a
    /// time until it matches this.
    /// </summary>
    private int GemsGained;
    private int GemsAddedInScoreboard;

    /// <summary>
    /// Holds "Ball" or "Time", set by LevelFailedChecking, so UserPurchaseReward knows whether to
    /// give balls or 30 more seconds.
    /// </summary>
    public string ReasonOfFailing;




    void Awake()
    {
        currentLevel = PlayerPrefs.GetInt("CurrentLevel");

        // Level 1001 marks the two-player mode; every other value is a challenge level number
        // starting at 1.
        if(currentLevel == 1001)
        {
            P1vP2.SetActive(true);
        }
        else
        {
            // A stored time of 0, which is also what GetFloat returns for a missing key, means the
            // level has no clock, so TimeLimit stays false and TimeController does nothing.
            if (PlayerPrefs.GetFloat("Level" + currentLevel + "Time") != 0)
            {
                TimeLimit = true;
                LevelTime = PlayerPrefs.GetFloat("Level" + currentLevel + "Time");
            }
            ChallengeLevel.SetActive(true);

        }

        // Runs in Awake so the texts are in place before any panel is shown.
        SetLanguage();


    }

    // Use this for initialization
    void Start()
    {

        if(currentLevel == 1001)
        {

        }
        else
        {

            // Only challenge levels reach this; in two-player mode LevelTin stays 0 and no level
            // prefab is built here.
            LevelTin = PlayerPrefs.GetInt("Level" + currentLevel + "Can");

            CreateLevel();

        }
    }

    void CreateLevel()
    {
        // Level numbers start at 1 while the array starts at 0, so level 3 builds Level[2].
        GameObject createdLevel = Instantiate(Level[currentLevel - 1]);
        // Needs an active object named "Levels" in the scene for GameObject.Find to return.
        createdLevel.transform.parent = GameObject.Find("Levels").transform;
        // Position and rotation are set after parenting so they are local to the Levels object,
        // putting the prefab at its origin with no turn.
        createdLevel.transform.localPosition = new Vector3(0f, 0f, 0f);
        createdLevel.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        createdLevel.SetActive(true);



    }
    /// <summary>
    /// Called every frame from Update, and acts only while a time limit applies, the game is not
    /// over and GameManager reports play in progress.
    /// </summary>
    void TimeController()
    {
        if (TimeLimit && !isGameOver && GetComponent<GameManager>().GameInProgress)
        {
            if (LevelTime > 0)
            {
                // Time.deltaTime is already scaled by timeScale, so this product makes the clock
                // run at timeScale squared: normal at 1 and stopped at 0 while paused.
                LevelTime -= Time.deltaTime * Time.timeScale;
                // Example: LevelTime 75.4 gives min 1 and sec 15, shown as "01 : 15".
                float min = Mathf.Floor(LevelTime / 60);
                float sec = Mathf.Floor(LevelTime % 60);

                GetComponent<GameManager>().TimerText.text = min.ToString("00") + " : " + sec.ToString("00");

                // Checking activeInHierarchy starts the alarm only once; later frames under 15
                // seconds find it already on and skip it.
                if (LevelTime < 15 && !Alarm.activeInHierarchy)
                {
                    Alarm.SetActive(true);
                    // A Music pref of 0 means sound is on, the same test SoundManager uses.
                    if (PlayerPrefs.GetInt("Music") == 0)
                    {
                        Alarm.GetComponent<AudioSource>().Play();
                    }

                }


            }
            else
            {
                // Clamping to 0 makes the display read "00 : 00" instead of a negative time.
                LevelTime = 0f;
                float min = Mathf.Floor(LevelTime / 60);
                float sec = LevelTime % 60;

                GetComponent<GameManager>().TimerText.text = min.ToString("00") + " : " + sec.ToString("00");
                // Setting isGameOver and clearing GameInProgress stops this branch from running on
                // the next frame, so each timeout starts LevelFailedChecking once.
                isGameOver = true;
                GetComponent<GameManager>().GameInProgress = false;
                Debug.Log("level failed");
                StartCoroutine(LevelFailedChecking());

            }
        }

    }

    // Update is called once per frame
    void Update()
    {

        TimeController();


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButtonPressed();
        }
    }
    /// <summary>
    /// Called by Plane for each object tagged "tin" or "Wood" that falls into its trigger. It reads
    /// the number shown in TargetText, plays its animation and writes the number back one lower; if
    /// the text is not a number, TryParse leaves 0 and the text becomes -1.
    /// </summary>
    public void TinDownDetection()
    {
        TinKnocked = TinKnocked + 1;
        int targetTextInt = 0;
        int.TryParse(FindObjectOfType<GameManager>().TargetText.text, out targetTextInt);
        FindObjectOfType<GameManager>().TargetText.GetComponent<Animation>().Play();
		if (TinKnocked > 0)
		{
			FindObjectOfType<GameManager>().TargetText.text = (targetTextInt - 1).ToString();
		}
        // Ends the level once, when the count reaches the total; objects counted after it, such as
        // "Wood" reported by Plane, do not start it again.
        if (TinKnocked == LevelTin)
        {
            // Clearing GameInProgress at once stops the timer and the ball-failure branch of
            // LevelFailedChecking while the completion coroutine runs.
            GetComponent<GameManager>().GameInProgress = false;
            StartCoroutine(LevelCompleteProcess());
        }

    }
    /// <summary>
    /// Runs as a coroutine so its waits do not block play: stars and the dark background first, the
    /// complete panel after 0.3 s, then the gem count after another 2.5 s.
    /// </summary>
    IEnumerator LevelCompleteProcess()
    {
        GetComponent<GameManager>().GameInProgress = false;
        GetComponent<GameManager>().StarCalculator(Star[0], Star[1], Star[2]);
        DarkBG.SetActive(true);



        // Unlocks the next level by writing 0 to its "Locked" key; finishing level 4 writes
        // "Level5Locked".
        PlayerPrefs.SetInt("Level" + (currentLevel + 1) + "Locked", 0);
        PlayerPrefs.Save();
        yield return new WaitForSeconds(0.3f);

        GetComponent<GameManager>().LevelCompletePanel.SetActive(true);
        FindObjectOfType<SoundManager>().YouWinSoundClip();
        //calculate Gems process
        yield return new WaitForSeconds(2.5f);



        // HitText shows the level's stored can count from the same pref that set LevelTin.
        HitText.text = PlayerPrefs.GetInt("Level" + currentLevel + "Can").ToString();
        // Ten gems per star read from "Level{n}Star", so 3 stars give 30.
        GemsGained = 10 * PlayerPrefs.GetInt("Level" + currentLevel + "Star");
        // After one second IncreaseGems runs every 0.05 s, so 30 gems take about 1.5 s to count
        // up.
        InvokeRepeating("IncreaseGems", 1, 0.05f);


        // The gems are saved at once, while the scoreboard is still counting, so leaving the scene
        // early keeps them.
        PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + GemsGained);
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Each call adds one to the shown count with an animation and a coin sound; once the count
    /// matches GemsGained it cancels its own repeating invoke, so with 0 stars the first call stops
    /// it.
    /// </summary>
    void IncreaseGems()
    {
        if (GemsAddedInScoreboard < GemsGained)
        {
            GemsAddedInScoreboard++;
            GemsText.text = GemsAddedInScoreboard.ToString();
            GemsText.GetComponent<Animation>().Play();
            FindObjectOfType<SoundManager>().CoinAdding();
        }
        else
        {
            CancelInvoke("IncreaseGems");
        }
    }

    public void CheckLevelFailed()
    {

        // Each call starts a separate check coroutine.
        StartCoroutine(LevelFailedChecking());

    }

    /// <summary>
    /// Waits four seconds, reads the ball count, then waits four more before deciding. A ball
    /// failure needs play still in progress, while a time failure needs play stopped and fewer than
    /// LevelTin counted. Each branch may open the retry offer, turns on the matching label under
    /// GetAChanceContainer/BG and records ReasonOfFailing for UserPurchaseReward.
    /// </summary>
    IEnumerator LevelFailedChecking()
    {
        yield return new WaitForSeconds(4f);

        int ballRemaining = 0;
        // If BallText is not a number, TryParse leaves 0, which counts as no balls left.
        int.TryParse(FindObjectOfType<GameManager>().BallText.text, out ballRemaining);
        Debug.Log(ballRemaining);


        // A can that completes the level during these eight seconds clears GameInProgress and
        // brings TinKnocked to LevelTin, so neither branch below runs.
        yield return new WaitForSeconds(4f);

        // A level whose "Ball" pref is non-zero is a ball-limited level; a level with 0 there can
        // only fail on time, and any level whose clock ran out (isGameOver) fails on time unless a
        // late can reached the target.
        if (ballRemaining <= 0 && PlayerPrefs.GetInt("Level" + currentLevel + "Ball") != 0 && GetComponent<GameManager>().GameInProgress)
        {
            // Because && binds tighter than ||, this reads as (video available and no chance used)
            // or at most 2 chances used; after 2, CheckingIfAChance shows the failed panel.
            if (FindObjectOfType<AdsInAppManager>().isRewardedVideoAvailable() && ChanceAvail == 0 || ChanceAvail <= 2)
            {
                CheckingIfAChance();

            }

				// Marks the offer panel as a ball failure; CheckingIfAChance decides whether the
				// panel itself opens.
				GetComponent<GameManager>().GetAChanceContainer.transform.Find("BG").transform.Find("Ball").gameObject.SetActive(true);

            // Keeps play stopped while the offer is open, so the clock does not run.
            GetComponent<GameManager>().GameInProgress = false;
            ReasonOfFailing = "Ball";
        }
        else if ((ballRemaining <= 0 && PlayerPrefs.GetInt("Level" + currentLevel + "Ball") == 0 || isGameOver) && !GetComponent<GameManager>().GameInProgress && TinKnocked < LevelTin)
        {
            if (FindObjectOfType<AdsInAppManager>().isRewardedVideoAvailable() && ChanceAvail == 0 || ChanceAvail <= 2)
            {
                CheckingIfAChance();

            }
			// The time label goes on the same offer panel as the ball label.
			GetComponent<GameManager>().GetAChanceContainer.transform.Find("BG").transform.Find("Time").gameObject.SetActive(true);
            GetComponent<GameManager>().GameInProgress = false;
            ReasonOfFailing = "Time";
        }


    }




    /// <summary>
    /// Dims the screen, plays the lose sound and shows LevelFailedPanel after 0.3 s, then shows an
    /// interstitial ad one second later.
    /// </summary>
    IEnumerator LevelFailedProcess()
    {

        DarkBG.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        FindObjectOfType<SoundManager>().YouLoseSoundClip();
        GetComponent<GameManager>().LevelFailedPanel.SetActive(true);
        yield return new WaitForSeconds(1f);
        FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();


    }

    public void GoToLevelFailed()
    {
        // Declining the retry closes the offer panel before the failed sequence starts.
        GetComponent<GameManager>().GetAChanceContainer.SetActive(false);
        StartCoroutine(LevelFailedProcess());
    }

    /// <summary>
    /// Opens the retry offer that matches the retries already used: with none, a video button if a
    /// rewarded video is ready or a 100-gem button if not; with one, a 250-gem button; with two, no
    /// offer and the failed sequence instead.
    /// </summary>
    void CheckingIfAChance()
    {
        // The start sound plays before the two-player test, so it is heard in both modes.
        FindObjectOfType<SoundManager>().StartTheGame();

        // Two-player sessions never get a retry offer or the failed sequence from here.
        if (PlayerPrefs.GetInt("CurrentLevel") == 1001)
        {
            return;
        }




        if (ChanceAvail == 0)
        {
            GetComponent<GameManager>().GetAChanceContainer.SetActive(true);

            if (FindObjectOfType<AdsInAppManager>().isRewardedVideoAvailable())
            {
                GetComponent<GameManager>().GetAChanceContainer.transform.Find("Yes").transform.Find("Video").gameObject.SetActive(true);

            }
            else
            {
                GetComponent<GameManager>().GetAChanceContainer.transform.Find("Yes").transform.Find("100").gameObject.SetActive(true);

            }
        }
        else if (ChanceAvail == 1)
        {
            GetComponent<GameManager>().GetAChanceContainer.SetActive(true);
            GetComponent<GameManager>().GetAChanceContainer.transform.Find("Yes").transform.Find("250").gameObject.SetActive(true);
        }

        else if (ChanceAvail == 2)
        {
            StartCoroutine(LevelFailedProcess());
        }


    }

    /// <summary>
    /// Handles accepting the offer, with the price set by ChanceAvail just as in the buttons
    /// CheckingIfAChance showed.
    /// </summary>
    public void GoForAnotherChance()
    {
        if (ChanceAvail == 0)
        {

            if (FindObjectOfType<AdsInAppManager>().isRewardedVideoAvailable())
            {
                // No retry is granted on this path here; ChanceAvail and the level change only
                // when UserPurchaseReward runs.
                FindObjectOfType<AdsInAppManager>().showRewardedVideo("Game");

            }
            else
            {
                if (PlayerPrefs.GetInt("Gems") >= 100)
                {

                    // The reward is applied before the 100 gems are taken; the check above keeps
                    // the balance at 0 or more.
                    UserPurchaseReward();
                    PlayerPrefs.SetInt("Gems", (PlayerPrefs.GetInt("Gems") - 100));
                    PlayerPrefs.Save();

                }
                else
                {
                    // With too few gems the offer panel stays open and a pop-up explains why.
                    FindObjectOfType<PopUpManager>().DisplayPopUp();
                    FindObjectOfType<PopUpManager>().popUpHeadingText.text = "Request Failed!!";
                    FindObjectOfType<PopUpManager>().popUpMessageText.text = "Sorry!! You have insufficient gems to avail this chance";

                }

            }

        }
        else if (ChanceAvail == 1)
        {
            // The second retry costs 250 gems, so a balance of 300 leaves 50.
            if (PlayerPrefs.GetInt("Gems") >= 250)
            {
                UserPurchaseReward();
                PlayerPrefs.SetInt("Gems", (PlayerPrefs.GetInt("Gems") - 250));
                PlayerPrefs.Save();

            }
            else
            {
                FindObjectOfType<PopUpManager>().DisplayPopUp();
                FindObjectOfType<PopUpManager>().popUpHeadingText.text = "Request Failed!!";
                FindObjectOfType<PopUpManager>().popUpMessageText.text = "Sorry!! You have insufficient gems to avail this chance";

            }
        }
    }


    public void PauseButtonPressed()
    {
        // A timeScale of 0 freezes physics and the countdown until resume or a scene change sets
        // it back to 1.
        Time.timeScale = 0f;
        GetComponent<GameManager>().PauseContainer.SetActive(true);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();

        FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();

    }

    public void ResumeButtonPressed()
    {
        Time.timeScale = 1f;
        GetComponent<GameManager>().PauseContainer.SetActive(false);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }

    public void MenuButtonPressed()
    {
        // timeScale is global and carries into the next scene, so it is reset before leaving.
        Time.timeScale = 1;
        Initiate.Fade("Menu", Color.black, 9f);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }

    public void ReplayButtonPressed()
    {
        Time.timeScale = 1;
        Initiate.Fade("GameLoading", Color.black, 9f);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }
    public void NextButtonPressed()
    {
        Time.timeScale = 1;
        // Raising CurrentLevel before loading makes the next Awake read the following level;
        // finishing level 7 saves 8.
        PlayerPrefs.SetInt("CurrentLevel", currentLevel + 1);
        PlayerPrefs.Save();
        Initiate.Fade("GameLoading", Color.black, 9f);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
        FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();
    }
    public void RateUsButtonPressed()
    {
        FindObjectOfType<AdsInAppManager>().showRateUs();

    }



    /// <summary>
    /// Grants one retry by ReasonOfFailing: a time failure gets 30 more seconds and isGameOver
    /// cleared so TimeController runs again, while a ball failure sets the ball count to 2, spawns
    /// one ball now and another after one second.
    /// </summary>
    public void UserPurchaseReward()
    {
        if (ReasonOfFailing == "Time")
        {
            LevelTime += 30f;
            isGameOver = false;
            GetComponent<GameManager>().GameInProgress = true;
        }
        else if (ReasonOfFailing == "Ball")
        {
            GetComponent<GameManager>().BallText.text = "2";
            GetComponent<GameManager>().GeneratePoolBall();
            GetComponent<GameManager>().Invoke("GeneratePoolBall", 1f);
        }
        // In both cases this closes the offer, resumes play and counts the retry.
        GetComponent<GameManager>().GetAChanceContainer.SetActive(false);
        GetComponent<GameManager>().GameInProgress = true;
        ChanceAvail = ChanceAvail + 1;

        // Hides every button under "Yes" so that the next offer starts with none shown and
        // CheckingIfAChance turns on just one.
        foreach (Transform child in GetComponent<GameManager>().GetAChanceContainer.transform.Find("Yes").transform)
        {
            child.gameObject.SetActive(false);
        }





    }

    /// <summary>
    /// Fills the pause, instruction and result texts for the language saved in "CurrentLanguage",
    /// padding the level number to two digits so level 5 shows "05". A missing or unknown language
    /// matches no case and leaves the texts as set in the scene.
    /// </summary>
    void SetLanguage()
    {
        string currentLanguage = PlayerPrefs.GetString("CurrentLanguage");
        switch (currentLanguage)
        {
            case "English":
                PauseHeadingText.text = "Pause";
                InstructionHeadingText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "Please touch anywhere to continue.";
                LevelCompleteText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "Failed";
                break;
            case "Deutsche":
                PauseHeadingText.text = "Pause";
                InstructionHeadingText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "Bitte berühren Sie irgendwo, um fortzufahren.";
                LevelCompleteText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "Gescheitert";
                break;
            case "Français":
                PauseHeadingText.text = "Pause";
                InstructionHeadingText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "Veuillez toucher n'importe où pour continuer.";
                LevelCompleteText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "Mission\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "Échoué";
                break;
            case "Türk":
                PauseHeadingText.text = "Duraklat";
                InstructionHeadingText.text = "Misyon\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "Devam etmek için lütfen herhangi bir yere dokunun.";
                LevelCompleteText.text = "Misyon\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "Misyon\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "Başarısız oldu";
                break;
            case "中文":
                PauseHeadingText.text = "暂停";
                InstructionHeadingText.text = "任务\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "请随时触摸以继续。";
                LevelCompleteText.text = "任务\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "任务\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "失败";
                break;
            case "Português":
                PauseHeadingText.text = "Pause";
                InstructionHeadingText.text = "Missão\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "Por favor, toque em qualquer lugar para continuar.";
                LevelCompleteText.text = "Missão\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "Missão\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "Falhou";
                break;
            case "हिंदी":
                PauseHeadingText.text = "ठहराव";
                InstructionHeadingText.text = "मिशन\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "जारी रखने के लिए कृपया कहीं भी स्पर्श करें।";
                LevelCompleteText.text = "मिशन\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "मिशन\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "अनुत्तीर्ण होना";
                break;
            case "русский":
                PauseHeadingText.text = "Пауза";
                InstructionHeadingText.text = "миссия\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                InstructionStatementText.text = "Пожалуйста, нажмите где угодно, чтобы продолжить.";
                LevelCompleteText.text = "миссия\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                LevelFailedText.text = "миссия\n" + PlayerPrefs.GetInt("CurrentLevel").ToString("00");
                FailedText.text = "Не удалось";
                break;
        }
    }


}
