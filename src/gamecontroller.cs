/*
 * Runs one gameplay scene. Start spawns the level prefab chosen by the 1-based number the menu
 * saved, applies the saved mute state, and picks snow or forest looks by level number. Pause, win,
 * lose and the Escape key stop time or sound and request interstitials through SuperSDK. Both ad
 * rewards share one flow: InfiniteArrow or ReduceAnimalSpeed records rewardType, Reward pauses the
 * game and requests an ad with this object's name, and FzInertADResult grants the recorded reward
 * on a click result and resumes play either way. Win progress is saved in PlayerPrefs, which the
 * menu reads to unlock levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Selects which reward Reward announces and FzInertADResult grants.
/// </summary>
public enum RewardType
{
	ReduceSpeed,
	InfiniteArrow
}

public class gamecontroller : MonoBehaviour
{
	AsyncOperation async;
	public GameObject loading;

	public GameObject[] levels;
	public GameObject winPanel, losePanel, pausePanel;
	public GameObject buttonClickSound;
	public GameObject[] zoomImages;

	/// <summary>
	/// True while the zoom images are shown; toggled by the zoom button.
	/// </summary>
	bool scopeActive;

	public GameObject soundGameObject, smowparticles;
	/// <summary>
	/// M replaces the terrain material on snow levels; T is the tree material whose texture is
	/// swapped between snow and forest.
	/// </summary>
	public Material M, T;
	public Texture treesnowTexture, treeForestTexture;
	public GameObject terrainGameObject, Trees;
	public GameObject tutorialText;

	//missionController
	public MissionController missionController;
	public GameObject restoreSpeedButton;
	public GameObject infiniteArrowButton;
	public GameObject tipsButton;

	public GameObject tipsBack;
	public GameObject onRewardClick;
	public GameObject onRewardFail;
	public GameObject onRewardSuccess;

	/// <summary>
	/// Set by InfiniteArrow or ReduceAnimalSpeed before Reward, then read by Reward and
	/// FzInertADResult, so it must stay unchanged between the ad request and its result.
	/// </summary>
	RewardType rewardType;

	/// <summary>
	/// Same per-frame polling load as the menu's, but for any scene name; next and restart pass the
	/// active scene's name to reload it.
	/// </summary>
	IEnumerator LevelCoroutine(string str)
	{
		async = SceneManager.LoadSceneAsync(str);
		async.allowSceneActivation = true;
		float perc = 0.01f;
		while (!async.isDone)
		{
			yield return null;
			perc = Mathf.Lerp(perc, 1f, 0.015f);
		}
	}


	// Use this for initialization
	void Start()
	{
		// displayStatus 4 requests an interstitial as soon as a level starts.
		if (AdManager.displayStatus == 4)
		{
			Debug.Log("displayStatus" + AdManager.displayStatus + " ShowAd!");
			com.brirevio.ad.SuperSDK.getInstance().instl("null");
		}


		Time.timeScale = 1;
		AudioListener.volume = 1;
		// The menu stores level numbers from 1, so level 1 spawns levels[0]; the number must lie
		// between 1 and levels.Length.
		int levelToLoad = PlayerPrefs.GetInt(PP.levelToLoadPreference);
		levelToLoad--;

		Instantiate(levels[levelToLoad]);

		// The slow-down reward button is hidden on levels 1 and 2 (indices 0 and 1) and whenever
		// displayStatus is 0 or 1.
		if (levelToLoad <= 1 || AdManager.displayStatus == 0 || AdManager.displayStatus == 1)
		{
			restoreSpeedButton.SetActive(false);
		}

		Time.timeScale = 1;
		soundAndEnviornemntManagement();
		// Level 1 shows the tutorial text for 2 seconds; Invoke counts scaled time.
		if (PlayerPrefs.GetInt(PP.levelToLoadPreference) == 1)
		{
			tutorialText.SetActive(true);
			Invoke("hideTutorial", 2);
		}
		else
		{
			tutorialText.SetActive(false);
		}
	}
	void hideTutorial()
	{
		tutorialText.SetActive(false);
	}
	// If sound turned of in settings in main menu it will be turned off in game level as well.
	//If enviornment is snowy than snow material and particles will be active.
	void soundAndEnviornemntManagement()
	{
		// Sound preference 1 silences everything through AudioListener and disables the ambient
		// sound object.
		if (PlayerPrefs.GetInt(PP.soundPreference) == 1)
		{
			AudioListener.volume = 0;
			soundGameObject.SetActive(false);
		}
		else
		{
			AudioListener.volume = 1;
		}
		// Levels 7 to 10 and 13 to 15 are snow levels: snow terrain material, snow tree texture
		// and snow particles.
		if (PlayerPrefs.GetInt(PP.levelToLoadPreference) == 7 || PlayerPrefs.GetInt(PP.levelToLoadPreference) == 8 || PlayerPrefs.GetInt(PP.levelToLoadPreference) == 9 || PlayerPrefs.GetInt(PP.levelToLoadPreference) == 10 || PlayerPrefs.GetInt(PP.levelToLoadPreference) == 13 || PlayerPrefs.GetInt(PP.levelToLoadPreference) == 14 || PlayerPrefs.GetInt(PP.levelToLoadPreference) == 15)
		{
			terrainGameObject.GetComponent<MeshRenderer>().material = M;
			// T is a shared material, so its texture is set in both branches; otherwise a snow
			// texture set in one level would carry into a later forest level.
			T.mainTexture = treesnowTexture;
			smowparticles.SetActive(true);
		}
		else
		{
			T.mainTexture = treeForestTexture;
			smowparticles.SetActive(false);
		}

	}

	// Update is called once per frame
	void Update()
	{
		// Escape pauses even when a panel is already open, and also asks for an interstitial.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			AudioListener.volume = 0;
			Time.timeScale = 0;
			pausePanel.SetActive(true);
			com.brirevio.ad.SuperSDK.getInstance().instl("null");
		}
	}

	public void showWinPanel()
	{
		// Unlock advances only when the played level is the newest unlocked one and the count is
		// under 15. Example: UnlockPreference 4 and level 4 won gives 5; winning level 2 again
		// leaves 4; at 15 it stays 15.
		if (PlayerPrefs.GetInt(PP.UnlockPreference) < 15)
		{
			if (PlayerPrefs.GetInt(PP.levelToLoadPreference) == PlayerPrefs.GetInt(PP.UnlockPreference))
			{
				PlayerPrefs.SetInt(PP.UnlockPreference, PlayerPrefs.GetInt(PP.UnlockPreference) + 1);
			}
		}
		this.gameObject.GetComponent<AudioSource>().Play();

		// The win panel appears 5 seconds after the win sound on this object starts; the delay
		// uses scaled time.
		Invoke("invokeWinPanel", 5f);
	}
	void invokeWinPanel()
	{
		AudioListener.volume = 0;
		winPanel.SetActive(true);
		com.brirevio.ad.SuperSDK.getInstance().instl("null");
	}
	public void showLosePanel()
	{
		invokeLosePanel();
	}
	void invokeLosePanel()
	{
		AudioListener.volume = 0;
		losePanel.SetActive(true);
		com.brirevio.ad.SuperSDK.getInstance().instl("null");
	}

	/// <summary>
	/// Shows the out-of-arrows prompt for one second, hiding the other two messages first so only
	/// one tip is visible.
	/// </summary>
	public void LimitFire()
	{
		onRewardFail.SetActive(false);
		onRewardSuccess.SetActive(false);
		onRewardClick.GetComponent<Text>().text = "箭矢不足，请先获取无限箭矢！";
		StartCoroutine(ChangeTips(onRewardClick));
	}

	/// <summary>
	/// rewardType is set before Reward so the prompt text and the later result both refer to the
	/// same reward.
	/// </summary>
	public void InfiniteArrow()
	{
		rewardType = RewardType.InfiniteArrow;
		Reward();
	}

	public void ReduceAnimalSpeed()
	{
		rewardType = RewardType.ReduceSpeed;
		Reward();
	}

	/// <summary>
	/// Requests the ad with this object's name, shows the reward prompt and pauses time and sound;
	/// FzInertADResult undoes the pause. While timeScale is 0 the prompt's one-second timer does
	/// not run.
	/// </summary>
	void Reward()
	{
		com.brirevio.ad.SuperSDK.getInstance().instl(this.transform.name);
		onRewardFail.SetActive(false);
		onRewardSuccess.SetActive(false);
		switch (rewardType)
		{
			case RewardType.ReduceSpeed:
				onRewardClick.GetComponent<Text>().text = "点击广告免费降低动物速度";
				break;
			case RewardType.InfiniteArrow:
				onRewardClick.GetComponent<Text>().text = "点击广告免费领取无限箭矢";
				break;
		}
		StartCoroutine(ChangeTips(onRewardClick));
		AudioListener.volume = 0;
		Time.timeScale = 0;
		pausePanel.SetActive(true);
	}


	/// <summary>
	/// Success needs result true and state "click"; any other combination falls to the fail branch.
	/// </summary>
	void FzInertADResult(string json)
	{
		LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
		var result = (bool)data["result"];
		string state = data["state"].ToString();

		if (result && state == "click")
		{
			Debug.Log("reward complete!");
			onRewardClick.SetActive(false);
			onRewardFail.SetActive(false);
			switch (rewardType)
			{
				case RewardType.ReduceSpeed:
					onRewardSuccess.GetComponent<Text>().text = "已成功降低动物速度";
					// ReduceSpeed calls missionController.RestoreSpeed and hides its button, so
					// this reward can be taken once per level load.
					missionController.RestoreSpeed();
					restoreSpeedButton.SetActive(false);
					break;
				case RewardType.InfiniteArrow:
					// InfiniteArrow's success only hides the tips and infinite-arrow buttons here.
					onRewardSuccess.GetComponent<Text>().text = "已成功领取无限箭矢";
					tipsButton.SetActive(false);
					infiniteArrowButton.SetActive(false);
					break;
			}
			StartCoroutine(ChangeTips(onRewardSuccess));
		}
		else
		{
			Debug.Log("show inert fail");
			onRewardClick.SetActive(false);
			onRewardSuccess.SetActive(false);
			switch (rewardType)
			{
				case RewardType.ReduceSpeed:
					onRewardFail.GetComponent<Text>().text = "未点击广告无法降低动物速度";
					break;
				case RewardType.InfiniteArrow:
					onRewardFail.GetComponent<Text>().text = "未点击广告无法领取无限箭矢";
					break;
			}
			StartCoroutine(ChangeTips(onRewardFail));
		}
		// Both branches end by resuming: full volume, normal time and the pause panel closed.
		AudioListener.volume = 1;
		Time.timeScale = 1;
		pausePanel.SetActive(false);
	}

	IEnumerator ChangeTips(GameObject obj)
	{
		tipsBack.SetActive(true);
		obj.SetActive(true);
		yield return new WaitForSeconds(1f);
		tipsBack.SetActive(false);
		obj.SetActive(false);
	}

	/// <summary>
	/// Dispatches on the button's GameObject name after the click sound; unknown names do nothing
	/// else.
	/// </summary>
	public void ButtonClick(Button B)
	{
		buttonClickSound.GetComponent<AudioSource>().Play();
		switch (B.name)
		{
			case "pause":
				AudioListener.volume = 0;
				Time.timeScale = 0;
				pausePanel.SetActive(true);
				com.brirevio.ad.SuperSDK.getInstance().instl("null");
				break;

			case "resume":
				AudioListener.volume = 1;
				Time.timeScale = 1;
				pausePanel.SetActive(false);
				break;
			// Advances the saved level number, wrapping from 15 back to 1, then reloads the active
			// scene so Start spawns the new level.
			case "next":
				if (PlayerPrefs.GetInt(PP.levelToLoadPreference) < 15)
				{
					PlayerPrefs.SetInt(PP.levelToLoadPreference, PlayerPrefs.GetInt(PP.levelToLoadPreference) + 1);
				}
				else
				{
					PlayerPrefs.SetInt(PP.levelToLoadPreference, 1);
				}
				loading.SetActive(true);
				// timeScale and volume are left as set here; the reloaded scene's Start resets
				// both to 1.
				StartCoroutine(LevelCoroutine(SceneManager.GetActiveScene().name));
				break;
			case "restart":
				loading.SetActive(true);
				StartCoroutine(LevelCoroutine(SceneManager.GetActiveScene().name));
				break;
			case "mainmenu":
				// Volume is restored before the menu loads; the menu's Start also resets the time
				// scale.
				AudioListener.volume = 1;
				loading.SetActive(true);
				StartCoroutine(LevelCoroutine("mainmenu"));
				break;
			// Toggles all zoomImages together and flips scopeActive.
			case "zoom":
				if (scopeActive == false)
				{
					foreach (GameObject g in zoomImages)
					{
						g.SetActive(true);
					}
					scopeActive = true;
				}
				else if (scopeActive == true)
				{
					foreach (GameObject s in zoomImages)
					{
						s.SetActive(false);
					}
					scopeActive = false;
				}
				break;
			default:
				break;
		}
	}

}
