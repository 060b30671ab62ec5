/*
 * Runs the loading screen. Start gives a first launch 1000 coins and 60 life and marks the starter
 * outfit as unlocked. CallStart, which this class never calls itself, stores the clothes pool in
 * Modules. One second later it starts building the pool and polls its progress every 0.02 seconds.
 * When progress reaches 1, the progress bar gives way to the play button, and PlayButton loads the
 * game scene.
 */
using System.Collections;
using System.Collections.Generic;
using DeadMosquito.AndroidGoodies;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadController : MonoBehaviour
{
    public GameObject poolClothes;
    public UIProgressBar imgProgress;
    public GameObject progressObj;
    public GameObject playBtnObj;

    public string nameSceneLoad = "GameScene";

    public void CallStart()
    {
        Modules.poolClothes = poolClothes;
        Modules.clothesPool = poolClothes.GetComponent<CreatPoolClothes>();
        // CallRun uses Modules.poolClothes, so it must run after the assignments above.
        Invoke("CallRun", 1f);
    }

    void Start()
    {
        // The starter keys use the list type, underscore, cloth name form that ClothesItemUI
        // reads, so these five items show as unlocked.
        if (PlayerPrefs.GetInt("IsFirstGame", 0) == 0)
        {
            GameData.Coins += 1000;
            GameData.Life += 60;
            PlayerPrefs.SetInt("IsFirstGame", 1);
            PlayerPrefs.SetInt("Hair_AmyHair", 1);
            PlayerPrefs.SetInt("Tops_AmyTop", 1);
            PlayerPrefs.SetInt("Pants_AmyJeans", 1);
            PlayerPrefs.SetInt("Shoes_AmySneakers", 1);
            PlayerPrefs.SetInt("Earring_AmyEarrings", 1);
        }
    }

    void CallRun()
    {
        Modules.poolClothes.GetComponent<CreatPoolClothes>().CallStart();
        // CheckProgress reschedules itself until GetPercent reaches 1; if it never does, polling
        // continues.
        Invoke("CheckProgress", 0.02f);
        StartCoroutine(ShowAds());
    }

    IEnumerator ShowAds()
    {
        yield return new WaitForSeconds(0);
    }

    void CheckProgress()
    {
        imgProgress.value = Modules.poolClothes.GetComponent<CreatPoolClothes>().GetPercent();
        if (imgProgress.value >= 1)
        {
            progressObj.SetActive(false);
            playBtnObj.SetActive(true);
            if (PlayerPrefs.GetInt("FirstLoadGame", 0) == 0)
            {
                PlayerPrefs.SetInt("FirstLoadGame", 1);
            }
        }
        else
            Invoke("CheckProgress", 0.02f);
    }

    void NextScene()
    {
        // CancelInvoke drops any pending CheckProgress or CallRun before the scene is replaced.
        CancelInvoke();
        SceneManager.LoadSceneAsync(nameSceneLoad, LoadSceneMode.Single);
    }

    public void PlayButton()
    {
        SceneManager.LoadSceneAsync(nameSceneLoad, LoadSceneMode.Single);
    }

    public void MoreButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void ShareButton()
    {
        AGShare.ShareText("Share to Friends", "I find a Fashion Girl Game, the link is market://details?id="
        + Application.identifier + " . Wish play with you.Come join me! ", true, "Share via...");
    }

    public void RateButton()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
