/*
 * Drives the main menu scene: it restores the saved music and sound mute states, builds the level
 * grid from the saved unlock count, switches panels by the clicked button's name, and loads the
 * gameplay scene with the chosen level number stored in PlayerPrefs. One level in the grid can be
 * held behind an ad. A click on a button whose Locked overlay is still shown asks SuperSDK for an
 * interstitial with this object's name. FzInertADResult, given a JSON result, then marks that
 * level as ad-unlocked. Start must run before any click, because it ensures that at least one
 * level is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{

    /// <summary>
    /// Holds the gameplay scene load started by LevelCoroutine.
    /// </summary>
    AsyncOperation async;
    public GameObject mainmenuPanel, settingsPanel, exitPanel, levelselectionPanel, loadingPanel, addsGameObject;
    public GameObject buttonClickSound, musicSoundGameobject;
    public GameObject[] sound, music;

    public GameObject[] levelButtonsGameObjects;
    private static Dictionary<string, int> bp;

    /// <summary>
    /// Tip backdrop and three messages; ChangeTips shows one of them over tipsBack for one second.
    /// </summary>
    public GameObject tipsBack;
    public GameObject onRewardClick;
    public GameObject onRewardFail;
    public GameObject onRewardSuccess;

    /// <summary>
    /// Replaces the Locked overlay's image on every level button when AdManager.displayStatus is 0
    /// or 1.
    /// </summary>
    public Sprite normalSprite;

    void Start()
    {
        // Resets time and volume, since the gameplay scene's mainmenu button restores volume but
        // leaves Time.timeScale as it was, possibly 0 after a pause.
        Time.timeScale = 1;
        AudioListener.volume = 1;
        // A missing key reads as 0, so a first run stores 1 and level 1 is always open; this must
        // happen before levelUnlockingSystem, whose loop count is this value.
        if (PlayerPrefs.GetInt(PP.UnlockPreference) == 0)
        {
            PlayerPrefs.SetInt(PP.UnlockPreference, 1);
        }
        levelUnlockingSystem();
        // A stored 1 means muted: music[0] is hidden, music[1] is shown and the source is muted;
        // any other value, including a missing key, means audible. The sound setting below and the
        // gameplay scene follow the same rule.
        if (PlayerPrefs.GetInt(PP.musicPreference) == 1)
        {
            music[0].SetActive(false);
            music[1].SetActive(true);
            musicSoundGameobject.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            music[0].SetActive(true);
            music[1].SetActive(false);
            musicSoundGameobject.GetComponent<AudioSource>().mute = false;
        }
        if (PlayerPrefs.GetInt(PP.soundPreference) == 1)
        {
            sound[0].SetActive(false);
            sound[1].SetActive(true);
            buttonClickSound.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            sound[0].SetActive(true);
            sound[1].SetActive(false);
            buttonClickSound.GetComponent<AudioSource>().mute = false;
        }

    }


    void Update()
    {
        // Only acts while the main menu panel is active: it requests an interstitial, then calls
        // the SDK's exit; other panels ignore the key.
        if (Input.GetKeyDown(KeyCode.Escape) && mainmenuPanel.activeInHierarchy)
        {
            com.brirevio.ad.SuperSDK.getInstance().instl("null");
            com.brirevio.ad.SuperSDK.getInstance().exit();
        }
    }

    void playButtonClickSound()
    {
        buttonClickSound.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Unlocks buttons 0 to UnlockPreference-1 in array order, so button i must stand for level i+1
    /// and UnlockPreference must not exceed levelButtonsGameObjects.Length; gamecontroller caps it
    /// at 15.
    /// </summary>
    public void levelUnlockingSystem()
    {
        // With displayStatus 0 or 1 the Locked overlays still show, but with normalSprite instead
        // of their scene image.
        if (AdManager.displayStatus == 0 || AdManager.displayStatus == 1)
        {
            for (int i = 0; i < levelButtonsGameObjects.Length; i++)
            {
                levelButtonsGameObjects[i].transform.Find("Locked").GetComponent<Image>().sprite = normalSprite;
            }
        }
        // Each unlocked button becomes clickable, its Lock icon is hidden and its LT label shows
        // the 1-based level number.
        for (int i = 0; i < PlayerPrefs.GetInt(PP.UnlockPreference); i++)
        {
            levelButtonsGameObjects[i].GetComponent<Button>().interactable = true;
            levelButtonsGameObjects[i].transform.Find("Lock").gameObject.SetActive(false);
            levelButtonsGameObjects[i].transform.Find("LT").gameObject.SetActive(true);
            levelButtonsGameObjects[i].transform.Find("LT").gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = (i + 1).ToString();
            // Only the newest unlocked level at an odd index can stay ad-locked. Example:
            // UnlockPreference 4 gives i = 3, the last pass and odd; with displayStatus 2, 3 or 4
            // and no stored adsUnlock3, the method returns before hiding Locked, so level 4 is
            // clickable but still overlaid. With UnlockPreference 3, i = 2 is even and Locked is
            // hidden.
            if (i == PlayerPrefs.GetInt(PP.UnlockPreference) - 1 && i % 2 != 0)
            {
                if (AdManager.displayStatus == 2 || AdManager.displayStatus == 3 || AdManager.displayStatus == 4)
                {
                    if (PlayerPrefs.GetInt("adsUnlock" + i, 0) == 0)
                        return;
                }
            }
            // Reached for every other unlocked level, so their overlay is cleared.
            levelButtonsGameObjects[i].transform.Find("Locked").gameObject.SetActive(false);
        }
    }
    public void levelsButtonClick(Button B)
    {
        // A Transform converts to false when Find returns null, so buttons without a Locked child
        // skip this. An active overlay turns the click into an ad request with this object's name
        // instead of a level load.
        if (B.transform.Find("Locked") && B.transform.Find("Locked").gameObject.activeInHierarchy)
        {
            com.brirevio.ad.SuperSDK.getInstance().instl(this.transform.name);
            onRewardFail.SetActive(false);
            onRewardSuccess.SetActive(false);
            StartCoroutine(ChangeTips(onRewardClick));
            return;
        }
        playButtonClickSound();
        // Button names must be the level number; Convert.ToInt32 throws on any other text. The
        // stored value is 1-based and gamecontroller subtracts 1 to index its levels array.
        int level = System.Convert.ToInt32(B.name);
        PlayerPrefs.SetInt(PP.levelToLoadPreference, level);
        // The loading panel stays up until the scene switch replaces this scene.
        loadingPanel.SetActive(true);
        StartCoroutine(LevelCoroutine());
    }

    /// <summary>
    /// Ad result handler. Only result true together with state "click" counts as success; anything
    /// else shows the fail tip and unlocks nothing.
    /// </summary>
    private void FzInertADResult(string json)
    {
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
        var result = (bool)data["result"];
        string state = data["state"].ToString();
        if (result && state == "click")
        {
            Debug.Log("reward complete!");
            onRewardClick.SetActive(false);
            onRewardFail.SetActive(false);
            StartCoroutine(ChangeTips(onRewardSuccess));

            // Grants the unlock to the newest unlocked level, index UnlockPreference-1, the only
            // one levelUnlockingSystem can leave overlaid; the key persists, so later runs of
            // levelUnlockingSystem hide its overlay too.
            PlayerPrefs.SetInt("adsUnlock" + (PlayerPrefs.GetInt(PP.UnlockPreference) - 1), 1);
            levelButtonsGameObjects[PlayerPrefs.GetInt(PP.UnlockPreference) - 1].transform.Find("Locked").gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("show inert fail");
            onRewardClick.SetActive(false);
            onRewardSuccess.SetActive(false);
            StartCoroutine(ChangeTips(onRewardFail));
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the one-second display stalls while Time.timeScale is
    /// 0.
    /// </summary>
    IEnumerator ChangeTips(GameObject obj)
    {
        tipsBack.SetActive(true);
        obj.SetActive(true);
        yield return new WaitForSeconds(1f);
        tipsBack.SetActive(false);
        obj.SetActive(false);
    }


    /// <summary>
    /// Dispatches on the clicked button's GameObject name; every click plays the click sound first,
    /// and a name matching no case does nothing else.
    /// </summary>
    public void MainMenuButtonClickFunc(Button B)
    {
        playButtonClickSound();
        switch (B.name)
        {
            case "play":
                levelselectionPanel.SetActive(true);
                mainmenuPanel.SetActive(false);
                // instl itself skips the request when displayStatus is 0.
                com.brirevio.ad.SuperSDK.getInstance().instl("null");
                break;
            case "rateus":
                Application.OpenURL("https://store.example/apps/details?id=example.hunting.game");
                break;
            case "moregames":
                Application.OpenURL("https://store.example/apps/dev?id=0000000000000000000&hl=en");
                break;
            case "settings":
                settingsPanel.SetActive(true);
                mainmenuPanel.SetActive(false);
                // Settings asks for an interstitial only with displayStatus 3 or 4.
                if (AdManager.displayStatus == 3 || AdManager.displayStatus == 4)
                {
                    com.brirevio.ad.SuperSDK.getInstance().instl("null");
                }
                break;
            case "exit":
                com.brirevio.ad.SuperSDK.getInstance().instl("null");
                com.brirevio.ad.SuperSDK.getInstance().exit();
                break;
            case "exityes":
                Application.Quit();
                break;
            case "exitno":
                mainmenuPanel.SetActive(true);
                exitPanel.SetActive(false);
                break;
            case "levelback":
                mainmenuPanel.SetActive(true);
                levelselectionPanel.SetActive(false);
                break;
            case "settingsback":
                mainmenuPanel.SetActive(true);
                settingsPanel.SetActive(false);
                break;
            // soundon stores 1, which Start and the gameplay scene read as muted; soundoff stores
            // 0 and unmutes. The music cases follow the same pattern.
            case "soundon":
                sound[0].SetActive(false);
                sound[1].SetActive(true);
                PlayerPrefs.SetInt(PP.soundPreference, 1);
                buttonClickSound.GetComponent<AudioSource>().mute = true;
                break;
            case "soundoff":
                sound[0].SetActive(true);
                sound[1].SetActive(false);
                PlayerPrefs.SetInt(PP.soundPreference, 0);
                buttonClickSound.GetComponent<AudioSource>().mute = false;
                break;
            case "musicon":
                music[0].SetActive(false);
                music[1].SetActive(true);
                PlayerPrefs.SetInt(PP.musicPreference, 1);
                musicSoundGameobject.GetComponent<AudioSource>().mute = true;
                break;
            case "musicoff":
                music[0].SetActive(true);
                music[1].SetActive(false);
                PlayerPrefs.SetInt(PP.musicPreference, 0);
                musicSoundGameobject.GetComponent<AudioSource>().mute = false;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Yields once per frame until the scene has loaded; with allowSceneActivation true the switch
    /// happens as soon as loading finishes. perc eases toward 1 by 1.5% of the gap each frame, for
    /// example 0.01 becomes 0.01 + 0.99 × 0.015 = 0.02485.
    /// </summary>
    IEnumerator LevelCoroutine()
    {
        async = SceneManager.LoadSceneAsync("gameplay");
        async.allowSceneActivation = true;
        float perc = 0.01f;
        while (!async.isDone)
        {
            yield return null;
            perc = Mathf.Lerp(perc, 1f, 0.015f);
        }
    }
}
