/*
 * A tips panel whose buttons close it or open the how-to-gain panel through GameSceneUI.main.
 */
using UnityEngine;

public class MoreTipsUI : MonoBehaviour
{
    public void CallStart()
    {

    }

    public void HideMoreTipsPanel()
    {
        GameSceneUI.main.HideMoreTipsPanel();
    }

    public void HowToGainClick()
    {
        GameSceneUI.main.ShowHowToGainPanel();
    }
}
