/*
 * Drives the main menu scene. At start it paints each level button locked or unlocked, shows its
 * stars from PlayerPrefs keys built from the level number, shows the saved gems, applies the saved
 * language and starts music. UI buttons call the public handlers, which swap pages through the
 * MenuTransition coroutine, save the chosen level or language and call into AdsInAppManager,
 * PopUpManager and SoundManager, each found with FindObjectOfType on every call. Escape is handled
 * per frame in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Menu : MonoBehaviour
{
    /// <summary>
    /// MainMenu and SelectLevel are the two pages MenuTransition swaps; TransitionPanel needs an
    /// Animation component, and SettingPanel is toggled directly.
    /// </summary>
    [SerializeField]
    GameObject MainMenu, SelectLevel, TransitionPanel, SettingPanel;
    /// <summary>
    /// Index i stands for level i+1 in every PlayerPrefs key read here, so the buttons must be
    /// ordered by level.
    /// </summary>
    [SerializeField]
    Button[] LevelButton;
    [SerializeField]
    Sprite LockLevelButton, UnLockLevelButton;
    [SerializeField]
    GameObject RewardedVideoPanel;
    [SerializeField]
    Button MoreGemsButton;
    [SerializeField]
    Text GemsText;
    /// <summary>
    /// Needs at least two clips: index 0 plays as a page transition starts and index 1 after the
    /// new page is shown.
    /// </summary>
    [SerializeField]
    AudioClip[] DownAndUp;
    [SerializeField]
    Button MusicButton;
    [SerializeField]
    Text MusicText, CurrentLanguageText;
    [SerializeField]
    GameObject LanguagePanel;
    [SerializeField]
    Text PlayText, SelectLevelText, SettingText, LanguageText, SoundText;

    // Start is called before the first frame update
    void Start()
    {
        CheckLevelStatus();
        GiveStars();
        GemsText.text = PlayerPrefs.GetInt("Gems").ToString();
        // The button is only switched on here, so when no video is ready it keeps whatever state
        // the scene gave it.
        if (FindObjectOfType<AdsInAppManager>().isRewardedVideoAvailable() == true)
        {
            MoreGemsButton.interactable = true;
        }
        SetLanguage();
        // Music 0 means on, and an unset key reads as 0, so music plays by default on first run;
        // both objects are found by name and need an AudioSource.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            GameObject.Find("MainCamera").GetComponent<AudioSource>().Play();
            GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        }
    }

    void CheckLevelStatus()
    {
        for (int i = 0; i < LevelButton.Length; i++)
        {
            // An unset key reads as 0, so a level counts as unlocked unless its Locked key holds a
            // nonzero value.
            if (PlayerPrefs.GetInt("Level" + (i + 1) + "Locked") == 0)
            {
                LevelButton[i].GetComponent<Image>().sprite = UnLockLevelButton;

            }
            else
            {
                LevelButton[i].GetComponent<Image>().sprite = LockLevelButton;
            }
        }
    }

    void GiveStars()
    {
        for (int i = 0; i < LevelButton.Length; i++)
        {
            // Stars are only switched on, never off, and each "Star (n)" child must exist under
            // the button. A count of 2 lights Star (1) and Star (2); 0, unset or values above 3
            // light none.
            if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 3)
            {
                LevelButton[i].transform.Find("Star (1)").gameObject.SetActive(true);
                LevelButton[i].transform.Find("Star (2)").gameObject.SetActive(true);
                LevelButton[i].transform.Find("Star (3)").gameObject.SetActive(true);

            }
            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 2)
            {
                LevelButton[i].transform.Find("Star (1)").gameObject.SetActive(true);
                LevelButton[i].transform.Find("Star (2)").gameObject.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("Level" + (i + 1) + "Star") == 1)
            {
                LevelButton[i].transform.Find("Star (1)").gameObject.SetActive(true);

            }
        }
    }

    void Update()
    {
        // Escape on the main page opens the quit popup and asks for an interstitial; on the level
        // page it acts as the back button; on any other page it is ignored.
        if (MainMenu.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
        {
            FindObjectOfType<PopUpManager>().displayApplicationQuitPopup();
            FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();


        }
        else if (SelectLevel.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape))
        {
            SelectLevelBackButtonPressed();
        }
    }
    public void PlayButtonPressed()
    {
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
        StartCoroutine(MenuTransition(MainMenu, SelectLevel));
    }
    /// <summary>
    /// The animation and the first clip start together, the pages swap 0.4 s later, and the second
    /// clip plays 0.2 s after that. Both clips reuse the one AudioSource on this object, so the
    /// second replaces the first.
    /// </summary>
    IEnumerator MenuTransition(GameObject From, GameObject To)
    {
        TransitionPanel.GetComponent<Animation>().Play();
        GetComponent<AudioSource>().clip = DownAndUp[0];
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(.4f);
        From.SetActive(false);
        To.SetActive(true);
        yield return new WaitForSeconds(.2f);
        GetComponent<AudioSource>().clip = DownAndUp[1];
        GetComponent<AudioSource>().Play();
    }

    public void SelectLevelButtonPressed(int level)
    {
        // A locked level does nothing here beyond the sound and interstitial below, which run in
        // either case.
        if (PlayerPrefs.GetInt("Level" + level + "Locked") == 0)
        {
            // The level is saved and flushed before the fade starts, so the value survives the
            // scene change to GameLoading.
            PlayerPrefs.SetInt("CurrentLevel", level);
            PlayerPrefs.Save();
            Initiate.Fade("GameLoading", Color.black, 9.0f);

        }
        else
        {

        }
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
        FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();
    }
    public void SelectLevelBackButtonPressed()
    {

        // The swap runs as a coroutine, so the interstitial request below is made before the page
        // change completes.
        StartCoroutine(MenuTransition(SelectLevel, MainMenu));
        FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();
    }


    public void MoreGemsButtonPressed()
    {
        RewardedVideoPanel.SetActive(true);

    }
    public void MoreGemsYesButtonPressed()
    {
        // The 20-gem reward is not granted here; it is added in UserCompleteRewardedVideo.
        FindObjectOfType<AdsInAppManager>().showRewardedVideo("Menu");
    }

    public void UserCompleteRewardedVideo()
    {
        // An unset total counts as 0, so 0 gems become 20 and 35 become 55; the total is saved
        // before the label is refreshed.
        PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 20);
        PlayerPrefs.Save();
        GemsText.text = PlayerPrefs.GetInt("Gems").ToString();
        CloseRewardedPanelButtonPressed();
    }
    public void CloseRewardedPanelButtonPressed()
    {
        RewardedVideoPanel.SetActive(false);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }
    public void SettingButtonPressed()
    {
        SettingPanel.SetActive(true);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }
    public void SettingCloseButtonPressed()
    {
        SettingPanel.SetActive(false);
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
        FindObjectOfType<AdsInAppManager>().ShowIntersitialAds();

    }
    /// <summary>
    /// Acts as a toggle, so every caller flips the panel's current state.
    /// </summary>
    public void LanguagePanelOpenClose()
    {
        if (LanguagePanel.activeInHierarchy == true)
        {
            LanguagePanel.SetActive(false);
        }
        else
        {
            LanguagePanel.SetActive(true);
        }
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }
    /// <summary>
    /// The string must match a case label in SetLanguage exactly; any other value is still saved
    /// and shown but leaves the menu texts unchanged. The panel is closed through the toggle, so
    /// calling this while the panel is closed opens it instead.
    /// </summary>
    public void CurrentLanguage(string Language)
    {
        CurrentLanguageText.text = Language;
        PlayerPrefs.SetString("CurrentLanguage", Language);
        PlayerPrefs.Save();
        LanguagePanelOpenClose();
        SetLanguage();
        FindObjectOfType<SoundManager>().ButtonPressedSoundClip();
    }
    public void UnderConstructionButtonPressed()
    {
        // The popup is shown first and its heading and message are written afterwards, overwriting
        // whatever it held.
        FindObjectOfType<PopUpManager>().DisplayPopUp();
        FindObjectOfType<PopUpManager>().popUpHeadingText.text = "Under Construction!!";
        FindObjectOfType<PopUpManager>().popUpMessageText.text = "We are working on it. Please keep in touch.";

    }
    public void SoundOnOff()
    {
        // Music 0 is on and 1 is off; any other stored value matches neither branch and the toggle
        // does nothing. Turning off only mutes the camera's source, while turning on restarts it
        // with Play and unmutes it. The Canvas source started in Start is not touched here.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.Save();
            MusicButton.transform.Find("On").gameObject.SetActive(false);
            MusicButton.transform.Find("Off").gameObject.SetActive(true);
            MusicText.text = "Off";
            GameObject.Find("MainCamera").GetComponent<AudioSource>().mute = true;
        }
        else if (PlayerPrefs.GetInt("Music") == 1)
        {
            PlayerPrefs.SetInt("Music", 0);
            PlayerPrefs.Save();
            MusicButton.transform.Find("On").gameObject.SetActive(true);
            MusicButton.transform.Find("Off").gameObject.SetActive(false);
            MusicText.text = "On";
            GameObject.Find("MainCamera").GetComponent<AudioSource>().Play();
            GameObject.Find("MainCamera").GetComponent<AudioSource>().mute = false;

        }

    }
    void SetLanguage()
    {
        // An unset preference reads as an empty string and matches no case, so the texts keep
        // their scene values. Each case also rewrites CurrentLanguageText so the label agrees with
        // the saved key.
        switch (PlayerPrefs.GetString("CurrentLanguage"))
        {
            case "English":
                PlayText.text = "Play";
                SelectLevelText.text = "Select Level";
                SettingText.text = "Setting";
                LanguageText.text = "Language";
                SoundText.text = "Sound";
                CurrentLanguageText.text = "English";
                break;
            case "Deutsche":
                PlayText.text = "abspielen";
                SelectLevelText.text = "Stufe auswählen";
                SettingText.text = "Rahmen";
                LanguageText.text = "Sprache";
                SoundText.text = "Klingen";
                CurrentLanguageText.text = "Deutsche";
                break;
            case "Français":
                PlayText.text = "jouer";
                SelectLevelText.text = "Choisir le niveau";
                SettingText.text = "Réglage";
                LanguageText.text = "La langue";
                SoundText.text = "Du son";
                CurrentLanguageText.text = "Français";
                break;
            case "Türk":
                PlayText.text = "oyun";
                SelectLevelText.text = "Seviye seç";
                SettingText.text = "Ayar";
                LanguageText.text = "Dil";
                SoundText.text = "Ses";
                CurrentLanguageText.text = "Türk";
                break;
            case "中文":
                PlayText.text = "玩";
                SelectLevelText.text = "选择级别";
                SettingText.text = "设置";
                LanguageText.text = "语言";
                SoundText.text = "声音";
                CurrentLanguageText.text = "中文";
                break;
            case "Português":
                PlayText.text = "Toque";
                SelectLevelText.text = "Selecione o nível";
                SettingText.text = "Configuração";
                LanguageText.text = "Língua";
                SoundText.text = "Som";
                CurrentLanguageText.text = "Português";
                break;
            case "हिंदी":
                PlayText.text = "प्ले";
                SelectLevelText.text = "स्तर चुनें";
                SettingText.text = "सेटिंग";
                LanguageText.text = "भाषा";
                SoundText.text = "ध्वनि";
                CurrentLanguageText.text = "हिंदी";
                break;
            case "русский":
                PlayText.text = "играть";
                SelectLevelText.text = "Выберите уровень";
                SettingText.text = "настройка";
                LanguageText.text = "язык";
                SoundText.text = "звук";
                CurrentLanguageText.text = "русский";
                break;
        }
    }
    public void RateUsButtonPressed()
    {
        FindObjectOfType<AdsInAppManager>().showRateUs();
    }
    public void PrivacyPolicyButtonPressed()
    {
        FindObjectOfType<AdsInAppManager>().PrivacyPolicyButtonPressed();
    }
}
