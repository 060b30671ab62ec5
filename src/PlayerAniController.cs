using UnityEngine;

/// <summary>
/// The girl's listen and speak animations for the talking panel.
/// </summary>
public class PlayerAniController : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void SetListenState(bool _isListen)
    {
        anim.SetBool("Listen", _isListen);
    }

    public void SetSpeakState(bool _isSpeak)
    {
        anim.SetBool("Speak", _isSpeak);
    }

    public bool IsCanSpeak()
    {
        return GameSceneUI.main.IsTalkingStatus();
    }
}
