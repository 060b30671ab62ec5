/*
 * Runs the outfit contest. CallStart reads the mission's target styles and starts StartVS, which
 * scores the worn clothes style by style while animating a progress bar. ShowWinOrFailed then
 * takes the stamina cost and decides win or loss against 60 percent of bestScore. On a win it
 * saves a grade from 1 to 5, pays coins and may unlock the next stage. VSOver switches to the
 * summary view, and BackMainPanel leaves the contest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JourneyVSUI : MonoBehaviour
{
    public UILabel totalScore;  //目前分数
    public UIProgressBar progressBar;   //进度条
    public GameObject[] skillsList;     //技能列表
    public Animator gradeSignAnim;  //分数值Anim
    public UILabel featurelbl;
    public UILabel featureScorelbl;

    public ClothesFeatures[] targetFeatures;

    /// <summary>
    /// Scale for the bar and the grades: a score of 10000 fills the bar, and 6000 is the pass mark.
    /// </summary>
    int bestScore= 10000;   //最高分数

    PlayerController player;

    [Header("Audio")]
    public AudioClip showGradeChip;
    public AudioClip girlWinChip;
    public AudioClip uiWinChip;
    public AudioClip girlFailChip;
    public AudioClip uiFailChip;
    void Awake()
    {
        player= Modules.runPlayer.GetComponent<PlayerController>();
    }

    public Animator anim;//该界面的anim

    [Header("PK")]
    public GameObject pkObj;    //pk界部分
    [Header("Win")]
    public GameObject winObj;   //胜利界面
    public UILabel winScoreLbl;
    [Header("Failed")]
    public GameObject failObj;  //失败界面
    public UILabel failScoreLbl;
    [Header("Over")]
    public GameObject overObj;  //结算界面
    public UISprite overScoreSprite;
    public UILabel overScoreLbl;

    public void CallStart()
    {
        // One slot per style of the mission, so only this stage's styles are scored.
        targetFeatures = new ClothesFeatures[Modules.currentMission.attribute.Count];
        for(int i= 0; i < Modules.currentMission.attribute.Count; i++)
        {
            targetFeatures[i]= Modules.currentMission.attribute[i].clotheFeature;
        }

        progressBar.value= 0;
        totalScore.text= "0";
        pkObj.SetActive(true);
        winObj.SetActive(false);
        failObj.SetActive(false);
        overObj.SetActive(false);
        anim.SetTrigger("PKShow");
        AudioManager.main.PlayVSBackground();
        StartCoroutine(StartVS());
    }


    IEnumerator StartVS()
    {
        player.PlayVSAnim(true);
        List<ClothesItem> currentCloth= new List<ClothesItem>();
        // dressNow maps each worn type to the cloth's index within that type in the clothes pool.
        foreach(var dress in player.dressNow)
        {
            Debug.Log(dress.Key + " "+ dress.Value);
            currentCloth.Add(Modules.clothesPool.listClothLoad[(int)dress.Key].listCloth[dress.Value].GetComponent<ClothesItem>());
        }

        // Keeps the best score per style rather than a sum. Two worn clothes giving the same style
        // at levels worth 300 and 500 in AttributeScore leave 500.
        Dictionary<ClothesFeatures , int> featureScore= new Dictionary<ClothesFeatures, int>();
        foreach(var _cloth in currentCloth)
        {
            foreach(var feature in _cloth.attributesList)
            {
                if(featureScore.ContainsKey(feature.clotheFeature))
                {
                    if(featureScore[feature.clotheFeature] < Modules.AttributeScore[(int)feature.clotheFeatureLevel])
                    {
                        featureScore[feature.clotheFeature] =  Modules.AttributeScore[(int)feature.clotheFeatureLevel];
                    }
                }
                else
                {
                    featureScore.Add(feature.clotheFeature,  Modules.AttributeScore[(int)feature.clotheFeatureLevel]);
                }
            }
        }

        // Waiting zero seconds still yields until the next frame before the tally starts.
        yield return new WaitForSeconds(0);

        int score= 0;

        for(int i= 0; i < targetFeatures.Length; i++)
        {
            featurelbl.text = targetFeatures[i].ToString();
            if(featureScore.ContainsKey(targetFeatures[i]))
            {
                featureScorelbl.text = featureScore[targetFeatures[i]].ToString();
            }
            else
            {
                featureScorelbl.text= "0";
            }

            // The total is read back from the label just written, so each style adds the shown
            // value, or 0 when no worn cloth has it.
            score += int.Parse(featureScorelbl.text);

            gradeSignAnim.SetTrigger("Show");
            yield return new WaitForSeconds(1);
            AudioManager.main.PlaySound(showGradeChip);
            yield return new WaitForSeconds(1);

            float t = 0;

            // The integer division runs first. A score of 6550 gives 655000 / 10000 = 65, then
            // 0.65, so the bar moves in whole percents.
            float endValue = score*100 / bestScore * 0.01f;

            while (t < 1)
            {
                // The step grows toward t = 0.5 and shrinks near 0 and 1, which eases the motion
                // in and out. The extra 0.05 keeps the step above zero so t can leave 0. It uses
                // unscaled time, so the bar moves even with a time scale of 0.
                t += (-Mathf.Abs(0.5f - t)+0.5f+0.05f)*Time.unscaledDeltaTime*5;
                // Lerp starts from the bar's current value each frame, so the bar closes in on
                // endValue quickly and reaches it when t hits 1.
                progressBar.value = Mathf.Lerp(progressBar.value, endValue, t);
                yield return 0;
            }

            totalScore.text= score.ToString();

            yield return new WaitForSeconds(1f);
        }

        player.PlayVSAnim(false);
        ShowWinOrFailed(score);
    }
    
    void ShowWinOrFailed(int score)
    {
        // Stamina is paid on a loss as well as on a win.
        GameData.Life -= Modules.currentMission.cost;

        pkObj.SetActive(false);
        // The pass mark is 6000 of 10000.
        if(score >= bestScore * 0.6f)
        {
            winObj.SetActive(true);
            anim.SetTrigger("Win");
            player.PlayWinAnim();
            AudioManager.main.PlaySound(uiWinChip);
            AudioManager.main.PlayGirlSound(girlWinChip);
            winScoreLbl.text = score.ToString();
            Debug.Log("Success");

            int _score = 0;
            // The bounds are strict: above 10000 gives 5, above 9000 gives 4, above 8000 gives 3,
            // above 7000 gives 2, and 6000 to 7000 gives 1. Exactly 9000 therefore gives 3.
            if(score > bestScore*1.0f)
            {
                _score = 5;
            }
            else if(score > bestScore*0.9f)
            {
                _score = 4;
            }
            else if(score > bestScore*0.8f)
            {
                _score = 3;
            }
            else if(score > bestScore*0.7f)
            {
                _score = 2;
            }
            else
            {
                _score = 1;
            }
            // Overwrites the saved grade for this stage, even when an earlier run did better.
            PlayerPrefs.SetInt("Stage_" + Modules.currentStage + "_Score", _score );
            overScoreSprite.spriteName = "Score_" + GameData.StageScore(_score);
            GameData.Coins += Modules.currentMission.rewardCoins;

            // Unlocks one more stage only when the stage played is the furthest unlocked one or
            // beyond. With progress 2, playing stage 2 raises it to 3, while replaying stage 0
            // changes nothing.
            if(Modules.currentStage >= PlayerPrefs.GetInt("CurrentStage", 0))
            {
                PlayerPrefs.SetInt("CurrentStage", PlayerPrefs.GetInt("CurrentStage",0)+1);
            }
        }
        else
        {
            failObj.SetActive(true);
            anim.SetTrigger("Fail");
            AudioManager.main.PlaySound(uiFailChip);
            AudioManager.main.PlayGirlSound(girlFailChip);
            player.PlayFailAnim();
            failScoreLbl.text = score.ToString();
            Debug.Log("Failed");
            // A loss saves no grade and shows the F grade sprite.
            overScoreSprite.spriteName = "Score_F";
        }

        overScoreLbl.text= score.ToString();
    }

    public void VSOver()
    {
        AudioManager.main.StopGirlSound();
        anim.SetTrigger("End");
        winObj.SetActive(false);
        failObj.SetActive(false);
        overObj.SetActive(true);
    }

    public void BackMainPanel()
    {
        AudioManager.main.PlayMainBackground();
        player.HideCharacter();
        GameSceneUI.main.ShowMainPanel();
    }
}
