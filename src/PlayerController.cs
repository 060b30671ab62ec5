using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: what the girl wears, her show and hide, and her animations.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Animator girlAnim;
    public RepeatStateMachine repeatMachine;

    // Clothing type -> index in that type's pool list.
    public Dictionary<ClothesType, int> dressNow = new Dictionary<ClothesType, int>();

    void Awake()
    {
        Modules.runPlayer = gameObject;
        // The set saved by FreeDressingUI.SetSuitClick is worn again.
        if (PlayerPrefs.GetInt("SetSuit", 0) == 1)
        {
            foreach (string type in PlayerPrefs.GetString("DressClothType", "").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                Wear((ClothesType)System.Enum.Parse(typeof(ClothesType), type), PlayerPrefs.GetInt("Suit_" + type, 0));
            }
        }
    }

    public void DressingCloth(int _clothType, int _clothId)
    {
        Wear((ClothesType)_clothType, _clothId);
        GameSceneUI.main.freeDressing.ShowSuitBtn();
    }

    // The pool object worn before for that type goes inactive, the new one active.
    void Wear(ClothesType _type, int _clothId)
    {
        List<GameObject> listCloth = Modules.clothesPool.listClothLoad[(int)_type].listCloth;
        if (dressNow.ContainsKey(_type))
        {
            listCloth[dressNow[_type]].SetActive(false);
        }
        dressNow[_type] = _clothId;
        listCloth[_clothId].SetActive(true);
    }

    public void ShowDressCharacter()
    {
        girlAnim.gameObject.SetActive(true);
    }

    public void ShowTalkingCharacter()
    {
        girlAnim.gameObject.SetActive(true);
        repeatMachine.currentState = RepeatStateMachine.AnimalsStates.Idle;
    }

    public void HideCharacter()
    {
        girlAnim.gameObject.SetActive(false);
        // Only a running machine is stopped.
        if (repeatMachine.currentState != null && !repeatMachine.currentState.Equals(RepeatStateMachine.AnimalsStates.Stop))
        {
            repeatMachine.currentState = RepeatStateMachine.AnimalsStates.Stop;
        }
    }

    public void PlaySuitAnim()
    {
        girlAnim.SetTrigger("Suit");
    }

    public void PlayVSAnim(bool _isVS)
    {
        girlAnim.SetBool("VS", _isVS);
    }

    public void PlayWinAnim()
    {
        girlAnim.SetTrigger("Win");
    }

    public void PlayFailAnim()
    {
        girlAnim.SetTrigger("Fail");
    }
}
