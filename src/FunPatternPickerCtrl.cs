/*
 * Controls a picker that switches between a single-player panel and a two-player panel and toggles
 * their mirror and control-side settings. Awake caches the panels and buttons, and init chooses
 * the visible panel and its starting flags. Each toggle method flips a flag, redraws its On/Off or
 * Left/Right children, plays a click and reports through onPatternChanged or onSettingChanged.
 * Start subscribes refreshLeftCtrl to the save event so the single-player side follows the saved
 * setting, and OnDestroy removes it.
 */
using DragonBones;
using System;
using UI.Common;
using UnityEngine;
using Effect = UI.Common.Effect;

public class FunPatternPickerCtrl : MonoBehaviour
{
    /// <summary>
    /// Receives whether single-player is now active, that mode's mirror flag and the left-control
    /// flag. Two-player mode always passes true for the last argument.
    /// </summary>
    public Action<bool, bool, bool> onPatternChanged;
    public Action<bool, bool> onSettingChanged;

    Transform singleTf;
    Transform doubleTf;

    Transform btnSinglePlayerMirror;
    Transform btnSinglePlayerCtrl;
    Transform btnDoublePlayerMirror;
    [SerializeField]
    UnityArmatureComponent singleAnim;
    [SerializeField]
    UnityArmatureComponent DoubleAnim;

    bool isSinglePlayerMirror;
    bool isSinglePlayerLeftCtrl;
    bool isDoublePlayerMirror;

    /// <summary>
    /// Every later method uses these cached lookups, so init and the toggles must run after Awake.
    /// </summary>
    void Awake()
    {
        singleTf = transform.Find("Single");
        doubleTf = transform.Find("Double");

        btnSinglePlayerMirror = singleTf.Find("Front/MirrorButton");
        btnSinglePlayerCtrl = singleTf.Find("Front/CtrlButton");
        btnDoublePlayerMirror = doubleTf.Find("Front/MirrorButton");
    }

    void Start()
    {
        SaveData.getInstance().saveEvent.AddListener(refreshLeftCtrl);
    }

    void OnDestroy()
    {
        SaveData.getInstance().saveEvent.RemoveListener(refreshLeftCtrl);
    }

    public void init(bool isSinglePlayer, bool isMirrorMode, bool isLeftCtrl)
    {
        singleTf.gameObject.SetActive(isSinglePlayer);
        doubleTf.gameObject.SetActive(!isSinglePlayer);

        // Only the shown mode's flags are set; the other mode keeps its previous values.
        if (isSinglePlayer)
        {
            isSinglePlayerMirror = isMirrorMode;
            isSinglePlayerLeftCtrl = isLeftCtrl;
            updateSingleMirror();
            updateSingleCtrl();
        }
        else
        {
            isDoublePlayerMirror = isMirrorMode;
            updateDoubleMirror();
        }
    }

    public void changePattern()
    {
        // The second line reads the single panel's new state, so the double panel is set to the
        // opposite of it.
        singleTf.gameObject.SetActive(!singleTf.gameObject.activeInHierarchy);
        doubleTf.gameObject.SetActive(!singleTf.gameObject.activeInHierarchy);

        playSound();
        //切换动画
        if (singleTf.gameObject.activeInHierarchy)
        {
            // Plays on whichever panel is now visible. Both panels use the same animation name,
            // played once.
            singleAnim.animation.Play("danren", 1);
        }
        else if (doubleTf.gameObject.activeInHierarchy)
        {
            DoubleAnim.animation.Play("danren", 1);
        }
        if (onPatternChanged != null)
        {
            bool isSinglePlayer = singleTf.gameObject.activeInHierarchy;
            onPatternChanged(isSinglePlayer, isSinglePlayer ? isSinglePlayerMirror : isDoublePlayerMirror,isSinglePlayer ? isSinglePlayerLeftCtrl : true);
        }

        // Every pattern switch shows a full-screen video unless the save data bans ads.
        if (!SaveData.getInstance().banAds)
            Ad.AdManagerAlnovik.getInstance().showFullScreenVideo(Ad.AdConfig.AD_ID_FULL_SCREEN);

    }

    public void setSinglePlayerMirror()
    {
        isSinglePlayerMirror = !isSinglePlayerMirror;
        updateSingleMirror();

        playSound();

        if (onSettingChanged != null)
            onSettingChanged(isSinglePlayerMirror, isSinglePlayerLeftCtrl);
    }

    /// <summary>
    /// The single-player mirror state is also drawn on the two-player panel's back face, and
    /// updateDoubleMirror does the reverse. Each panel's back therefore shows the other mode's
    /// setting.
    /// </summary>
    void updateSingleMirror()
    {
        btnSinglePlayerMirror.Find("On").gameObject.SetActive(isSinglePlayerMirror);
        btnSinglePlayerMirror.Find("Off").gameObject.SetActive(!isSinglePlayerMirror);
        doubleTf.Find("Back/MirrorButton/On").gameObject.SetActive(isSinglePlayerMirror);
        doubleTf.Find("Back/MirrorButton/Off").gameObject.SetActive(!isSinglePlayerMirror);
    }

    public void setSinglePlayerCtrl()
    {
        isSinglePlayerLeftCtrl = !isSinglePlayerLeftCtrl;
        updateSingleCtrl();

        playSound();

        if (onSettingChanged != null)
            onSettingChanged(isSinglePlayerMirror, isSinglePlayerLeftCtrl);
    }

    void updateSingleCtrl()
    {
        btnSinglePlayerCtrl.transform.Find("Left").gameObject.SetActive(isSinglePlayerLeftCtrl);
        btnSinglePlayerCtrl.transform.Find("Right").gameObject.SetActive(!isSinglePlayerLeftCtrl);
    }

    public void setDoublePlayerMirror()
    {
        isDoublePlayerMirror = !isDoublePlayerMirror;
        updateDoubleMirror();

        playSound();

        // Two-player mode has no local control flag, so the saved isLeftCtrl is passed instead.
        if (onSettingChanged != null)
            onSettingChanged(isDoublePlayerMirror, SaveData.getInstance().settingSaveData.isLeftCtrl);
    }

    void updateDoubleMirror()
    {
        btnDoublePlayerMirror.Find("On").gameObject.SetActive(isDoublePlayerMirror);
        btnDoublePlayerMirror.Find("Off").gameObject.SetActive(!isDoublePlayerMirror);
        singleTf.Find("Back/MirrorButton/On").gameObject.SetActive(isDoublePlayerMirror);
        singleTf.Find("Back/MirrorButton/Off").gameObject.SetActive(!isDoublePlayerMirror);
    }

    void playSound()
    {
        if (Audio.AudioManager.Instance == null)
            return;
        Audio.AudioManager.Instance.PlayAudioEffect("click");
    }

    /// <summary>
    /// These overloads set a flag and redraw it without playing a sound or raising
    /// onSettingChanged.
    /// </summary>
    public void updateSingleMirror(bool isMirrorMode)
    {
        isSinglePlayerMirror = isMirrorMode;
        updateSingleMirror();
    }

    public void updateDoubleMirror(bool isMirrorMode)
    {
        isDoublePlayerMirror = isMirrorMode;
        updateDoubleMirror();
    }

    public bool getSinglePlayerMirror()
    {
        return isSinglePlayerMirror;
    }

    public bool getDoublePlayerMirror()
    {
        return isDoublePlayerMirror;
    }

    /// <summary>
    /// Runs on every save: it replaces the single-player control flag with the saved value and
    /// redraws it.
    /// </summary>
    void refreshLeftCtrl()
    {
        isSinglePlayerLeftCtrl = SaveData.getInstance().settingSaveData.isLeftCtrl;
        updateSingleCtrl();
    }
}
