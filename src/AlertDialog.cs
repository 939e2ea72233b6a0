/*
 * Shows a modal dialog with a title, a detail text and yes, no and cancel buttons. The dialog is
 * created under the object tagged "ToastUI" and pauses the game by setting Time.timeScale to 0
 * while it is enabled. Each button reports the choice through alertEvent, destroys the dialog and
 * sets timeScale back to 1. Callers run Load, then init, then add listeners to alertEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

using UI.Common;

public class AlertDialog : MonoBehaviour {

    public List<Text> detail;
    public List<Text> title;

    [SerializeField] Transform yesBtn;
    [SerializeField] Transform noBtn;

    /// <summary>
    /// Optional check for the yes button; when it returns false, Yes keeps the dialog open and
    /// paused.
    /// </summary>
    public Func<bool> yesCondition;

    /// <summary>
    /// A null or empty button text leaves the label from the prefab in place. Otherwise both the
    /// shadow label and the front label are set so they match.
    /// </summary>
    public void init (string titleStr, string detailStr, string yesButtonText = null, string noButtonText = null, Func<bool> yesCondition = null) {
        this.yesCondition = yesCondition;
        foreach (Text text in this.detail) {
            text.text = detailStr;
        }

        foreach (Text text in this.title) {
            text.text = titleStr;
        }

        if (!string.IsNullOrEmpty (yesButtonText)) {
            yesBtn.Find ("ShadowText").GetComponent<Text> ().text = yesButtonText;
            yesBtn.Find ("ShadowText/Text").GetComponent<Text> ().text = yesButtonText;
        }
        if (!string.IsNullOrEmpty (noButtonText)) {
            noBtn.Find ("ShadowText").GetComponent<Text> ().text = noButtonText;
            noBtn.Find ("ShadowText/Text").GetComponent<Text> ().text = noButtonText;
        }
    }

    public AlertEvent alertEvent = new AlertEvent();

    public class AlertEvent : UnityEvent<AlertSelect> { }
    public enum AlertSelect{

        Yes,
        No,
        Cancel,
    }

    void OnEnable(){
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Unlike Yes and No, Cancel acts at once instead of inside an Effect.rebound callback.
    /// </summary>
    public void btnCancel(){
        alertEvent.Invoke(AlertSelect.Cancel);
        Destroy(this.gameObject);
        // Destroy is deferred to the end of the frame, so resetting timeScale after it still runs.
        Time.timeScale = 1f;
    }

    public void btnYes(){
        Effect.rebound(yesBtn, () => {
            // With no condition set, Yes always closes the dialog.
            if (this.yesCondition == null || (this.yesCondition != null && this.yesCondition())) {
                this.alertEvent.Invoke(AlertSelect.Yes);
                Destroy(this.gameObject);
                Time.timeScale = 1f;
            }
        });
    }

    public void btnNo(){
        Effect.rebound(noBtn, () => {
            this.alertEvent.Invoke(AlertSelect.No);
            Destroy(this.gameObject);
            Time.timeScale = 1f;
        });
    }

    public static AlertDialog Load (){
        var toast = GameObject.FindGameObjectWithTag("ToastUI");
        AlertDialog toastUI = toast.GetComponentInChildren<AlertDialog>();
        // Removes any dialog already open, so only one exists at a time.
        if (toastUI != null) {
            Destroy(toastUI.gameObject);
        }
        var alertDialog = Instantiate(Resources.Load("Prefabs/UI/AlertDialog")) as GameObject;
        alertDialog.transform.SetParent(toast.transform, false);
        return alertDialog.GetComponent<AlertDialog>();
    }
}
