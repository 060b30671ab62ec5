using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Voice-repeat state machine: waits for sound in Idle, records in Listen, plays the take back in
/// Speak, and pauses in PlayAction while the character cannot speak.
/// </summary>
public class RepeatStateMachine : MonoBehaviour
{
    public enum AnimalsStates
    {
        Idle,
        Listen,
        Speak,
        PlayAction,
        Stop,
    }

    /*  
    / A State object holds references to three delegates that represent methods to call:
    / StateUpdate, EnterState, ExitState. These delegates are automatically configured by 
    / the State Machine whenever we change state using the currentState property.
    / Change State to some, and StateMachine tries to map these delegates to STATENAME_METHODROOT
    /
    / Usage:
    / Create some methods with a STATENAME_METHODROOT naming convention. 
    / Configure the initial state, and call StateUpdate once per frame to see the delegates in action.
    */
    public class State
    {
        public Enum currentState;
        /// <summary>
        /// Defaults to DoNothing so Update is a no-op until the first state is assigned.
        /// </summary>
        public Action DoStateUpdate = DoNothing;
        public Action enterState = DoNothing;
        public Action exitState = DoNothing;
    }

    public State state = new State();

    public float _RecEndThre = 0.02f;           //停止录音的音量阈值
    public float _RecStaThre = 0.05f;           //开始录音的音量阈值

    public float _TalkMinBound = 0.0f;          //说话过程中音量的最小值
    public float _TalkMaxBound = 0.1f;          //说话过程中音量的最大值
    public float _TalkValNormal;                //说话音量，相当于原来的法令纹

    public int _Mic_Rec_Freq = 10000;           //录音的保真度
    public int _Mic_Max_Rec_Sec = 15;           //录音的最大长度

    public float _AvgVol_Duration = 1.0f;       //音量小于某个值录音自动停止
    public float _AvgVol_DurationStart = 0.8f;       //音量小于某个值录音自动停止
    float _Had_Lis_Secs = 0.0f;         //已录音的时间
    float _Had_Rec_Secs = 0.0f;         //已录音的时间
    float _Had_Ply_Secs = 0.0f;         //已播放的时间

    float _AvgVol = 0.0f;                   //平均音量

    public float _AvgVol_Dragged;

    private readonly Dictionary<Enum, Dictionary<string, Delegate>> _cache = new Dictionary<Enum, Dictionary<string, Delegate>>();

    /* This map provides fast mapping between states and services provided by that state.        
    / Methods should be named "STATENAME_METHODROOT" */

    [HideInInspector]
    public Enum lastState;

    float[] m_dataForCalAvgVol = new float[256];
    int m_rec_start_pos;
    int m_rec_end_pos;


    public AudioSource AudioSouceSet;
    public UILabel statelbl;

    PlayerAniController PlayerAni;
    protected float timeEnteredState;

    private void Start()
    {
        Application.targetFrameRate = 30;

        if (AudioSouceSet == null)
        {
            AudioSouceSet = GetComponent<AudioSource>();
        }
        PlayerAni = FindObjectOfType<PlayerAniController>();
    }

    // Update is called once per frame
    void Update()
    {
        StateUpdate();
    }


    public Enum currentState
    {
        get
        {
            return state.currentState;
        }
        set
        {
            //Prevents from switching to the same state
            if (Equals(state.currentState, value))
            {
                return;
            }
            // Call a function (hook) before we switch to the new state
            ChangingState();
            // Switch to the new state
            state.currentState = value;
            // Call a function (hook) when we have switched to the new state (pass in previous state)
            ConfigureCurrentState();
        }
    }//currentState


    void ChangingState()
    {
        lastState = state.currentState;
        timeEnteredState = Time.time;
    }

    void ConfigureCurrentState()
    {
        // call the existing state exit handler - so it completes the current state
        // where executing this function has the effect of sending the game to the new state
        if (state.exitState != null) state.exitState();

        state.DoStateUpdate = ConfigureDelegate<Action>("StateUpdate", DoNothing);
        state.enterState = ConfigureDelegate<Action>("EnterState", DoNothing);
        state.exitState = ConfigureDelegate<Action>("ExitState", DoNothing);

        if (statelbl != null)
            statelbl.text = state.currentState.ToString();

        // entering new state - shortly followed by StateUpdate
        // call the entering state handler
        if (state.enterState != null) state.enterState();
    }


    T ConfigureDelegate<T>(string methodRoot, T Default) where T : class
    {
        // Optimization of method lookup: Find the right method using reflection but cache the delegate 
        // so we can reuse the method during the course of the game.
        Dictionary<string, Delegate> delegates;
        // Cache is keyed by enum value and method root, so reflection runs once per pair. A
        // missing method is cached as the default.
        if (!_cache.TryGetValue(state.currentState, out delegates))
        {
            _cache[state.currentState] = delegates = new Dictionary<string, Delegate>();
        }

        Delegate del;

        if (!delegates.TryGetValue(methodRoot, out del))
        {
            // The method name comes from the enum's ToString, e.g. "Listen_StateUpdate". Renaming
            // a member or method silently falls back to DoNothing.
            var method = GetType().GetMethod(state.currentState + "_" + methodRoot, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
            if (method != null)
            {
                // Throws if the method's signature does not match Action, i.e. if it takes
                // parameters or returns a value.
                del = Delegate.CreateDelegate(typeof(T), this, method);
            }
            else
            {
                // the method in the current State does not exist, so we use the Default
                del = Default as Delegate;
            }

            // update the cache
            delegates[methodRoot] = del;
        }

        return del as T;
    }

    void StateUpdate()
    {
        state.DoStateUpdate();
    }
    static void DoNothing() { }


    // Our State Functions
    float CalAvgVol()
    {
        int dataLen = m_dataForCalAvgVol.Length;
        // Reads the 256 samples just behind the mic write position. Near the clip start the window
        // shrinks: at position 100, pos is -156 and dataLen becomes 100. That fails the >100 test
        // below, so the level is 0.
        int pos = Microphone.GetPosition(null) - m_dataForCalAvgVol.Length;
        if (pos < 0) { dataLen += pos; pos = 0; }
        if (Microphone.devices.Length != 0)
            AudioSouceSet.clip.GetData(m_dataForCalAvgVol, pos);
        float avgVolTemp = 0.0f;
        // The level is the peak absolute sample in the window, not a mean.
        if (dataLen > 100)         //要提取的音量数量﹥100
        {
            for (int i = 0; i < dataLen; i++)
            {
                if (avgVolTemp < Mathf.Abs(m_dataForCalAvgVol[i]))   //相反值也大于最大值）
                    avgVolTemp = Mathf.Abs(m_dataForCalAvgVol[i]);
            }
        }

        // Jumps up to a new peak at once but falls by deltaTime per frame, about 0.033 at 30 fps,
        // and is floored at 0. This keeps the mouth level from flickering.
        if (_AvgVol_Dragged > avgVolTemp)
            _AvgVol_Dragged -= Time.deltaTime;
        else
            _AvgVol_Dragged = avgVolTemp;

        if (_AvgVol_Dragged < 0) _AvgVol_Dragged = 0;

        _AvgVol = avgVolTemp;
        return _AvgVol;
    }

    void Idle_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(false);
            PlayerAni.SetSpeakState(false);
        }

        _Had_Lis_Secs = 0.0f;

        _AvgVol = 0.0f;
        _AvgVol_Dragged = 0.0f;

        AudioSouceSet.Stop();
        if (Microphone.IsRecording(null))
            Microphone.End(null);
        try { DestroyImmediate(AudioSouceSet.clip); }
        catch { }

        if (Microphone.devices.Length != 0)
            AudioSouceSet.clip = Microphone.Start(null, true, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
    }

    void Idle_StateUpdate()
    {
        CalAvgVol();
        _Had_Lis_Secs += Time.deltaTime;

        // Kept every frame so Listen can rewind from the position at which sound was detected.
        m_rec_start_pos = Microphone.GetPosition(null);

        if (_AvgVol >= _RecStaThre)
            currentState = AnimalsStates.Listen;
    }

    void Idle_ExitState() { }


    void Listen_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(true);
        }


        // Max bound restarts at the min and then grows to the loudest peak of this take. Speak
        // scales the mouth level against it.
        _TalkMaxBound = _TalkMinBound;

        _Had_Rec_Secs = 0.0f;

        _AvgVol = 0.0f;
        _AvgVol_Duration = _AvgVol_DurationStart;

        AudioSouceSet.Stop();
        //是否在录音中，没有的话，就重新启用录音

        if (!Microphone.IsRecording(null))
        {
            AudioSouceSet.clip = Microphone.Start(null, false, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
            m_rec_start_pos = 0;
            m_rec_end_pos = 0;
        }
        else
        {
            m_rec_end_pos = m_rec_start_pos;
            // Rewinds half a second (5000 samples at 10000 Hz) to keep the onset of speech.
            // _Had_Rec_Secs starts at 0.5 to count that rewind.
            m_rec_start_pos = Microphone.GetPosition(null) - _Mic_Rec_Freq / 2;   //截取音效差时发生，
            _Had_Rec_Secs = 0.5f;
        }

        if (m_rec_start_pos < 0)
        {
            // A negative start wraps around the looping buffer. With 150000 samples (15 s at 10000
            // Hz), -3000 becomes 147000.
            m_rec_start_pos = AudioSouceSet.clip.samples + m_rec_start_pos;
        }
    }

    void Listen_StateUpdate()
    {
        if (PlayerAni && !PlayerAni.IsCanSpeak())
        {
            currentState = AnimalsStates.PlayAction;
            return;
        }

        CalAvgVol();

        //录制的东西
        m_rec_end_pos = Microphone.GetPosition(null);
        _Had_Rec_Secs += Time.deltaTime;
        if (_AvgVol > _TalkMaxBound)
            _TalkMaxBound = _AvgVol;           //让录制声音变成录制的最大声音

        // Silence countdown: any level above the end threshold refills it to 0.8 s, so 0.8 s of
        // quiet ends the take.
        if (_AvgVol > _RecEndThre)
            _AvgVol_Duration = _AvgVol_DurationStart;
        else
            _AvgVol_Duration -= Time.deltaTime;

        // Also stops 0.6 s before the clip length, so the take never outgrows the 15 s buffer.
        if ((_AvgVol_Duration <= 0 || _Had_Rec_Secs + 0.6f >= _Mic_Max_Rec_Sec))
        {
            currentState = AnimalsStates.Speak;
        }
    }

    void Listen_ExitState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetListenState(false);
        }
    }

    void Speak_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(true);

        }

        _AvgVol = 0.0f;

        _Had_Ply_Secs = 0.0f;

        AudioSouceSet.Stop();
        AudioSouceSet.loop = false;
        AudioSouceSet.mute = false;

        if (Microphone.IsRecording(null))
        {
            //停止录音
            Microphone.End(null);
            //变小的时候，记录的时间
            //扣出无效录音
            int a_len = m_rec_end_pos - m_rec_start_pos;
            if (a_len < 0) a_len = a_len + AudioSouceSet.clip.samples;
            int a_data_len = AudioSouceSet.clip.samples - m_rec_start_pos;
            int a_true_len = a_len > a_data_len ? a_data_len : a_len;
            int a_true_len_offset = a_len - a_true_len;
            float[] a_data = new float[a_len];
            float[] a_data_0 = new float[a_true_len];
            AudioSouceSet.clip.GetData(a_data_0, m_rec_start_pos);
            a_data_0.CopyTo(a_data, 0);
            if (a_true_len_offset != 0)
            {
                float[] a_data_1 = new float[a_true_len_offset];
                AudioSouceSet.clip.GetData(a_data_1, 0);
                a_data_1.CopyTo(a_data, a_data_0.Length);
            }
            AudioSouceSet.clip.SetData(a_data, 0);
            //播放录音
        }
        // Plays the whole clip. The end of the take is found by the time check in
        // Speak_StateUpdate.
        AudioSouceSet.Play();
    }

    void Speak_StateUpdate()
    {
        //从原音乐中提出数据
        AudioSouceSet.GetOutputData(m_dataForCalAvgVol, 0);
        // The mouth follows the peak of what is playing, dragged down as in CalAvgVol.
        float avgVolTemp = 0.0f;
        foreach (float sample in m_dataForCalAvgVol)
            if (avgVolTemp < Mathf.Abs(sample))
                avgVolTemp = Mathf.Abs(sample);
        _AvgVol_Dragged = _AvgVol_Dragged > avgVolTemp ? Math.Max(_AvgVol_Dragged - Time.deltaTime, 0) : avgVolTemp;
        _Had_Ply_Secs = AudioSouceSet.time;
        // Mouth openness from 0 to 1, e.g. min 0, max 0.4 and level 0.1 give 0.25.
        _TalkValNormal = Mathf.Clamp01((_AvgVol_Dragged - _TalkMinBound) / (_TalkMaxBound - _TalkMinBound));

        // Ends playback a third of the silence tail early (0.8 / 3 ≈ 0.27 s), cutting off part of
        // the trailing quiet.
        if (_Had_Ply_Secs >= _Had_Rec_Secs - _AvgVol_DurationStart / 3.0f)
        {
            currentState = AnimalsStates.Idle;
        }
    }

    void Speak_ExitState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(false);
        }

        _AvgVol = 0.0f;
        _AvgVol_Dragged = 0.0f;
    }

    #region PlayAction
    void PlayAction_EnterState()
    {
        if (PlayerAni)
        {
            PlayerAni.SetSpeakState(false);
            PlayerAni.SetListenState(false);
        }
        AudioSouceSet.Stop();
    }

    /// <summary>
    /// Returns to Idle once the character can speak again.
    /// </summary>
    void PlayAction_StateUpdate()
    {
        if (PlayerAni && PlayerAni.IsCanSpeak())
        {
            currentState = AnimalsStates.Idle;
        }
    }

    void PlayAction_ExitState() { }
    #endregion

    #region Stop
    /// <summary>
    /// Same reset as Idle but with no update handler, so this state holds until currentState is
    /// changed from outside.
    /// </summary>
    void Stop_EnterState()
    {
        _Had_Lis_Secs = 0.0f;

        _AvgVol = 0.0f;
        _AvgVol_Dragged = 0.0f;

        AudioSouceSet.Stop();
        if (Microphone.IsRecording(null))
            Microphone.End(null);
        try { DestroyImmediate(AudioSouceSet.clip); }
        catch { }

        if (Microphone.devices.Length != 0)
            AudioSouceSet.clip = Microphone.Start(null, true, _Mic_Max_Rec_Sec, _Mic_Rec_Freq);
    }
    #endregion

}
