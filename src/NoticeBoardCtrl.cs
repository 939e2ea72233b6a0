/*
 * Opens a notice board under the object tagged "ToastUI" and fills it with the text stored under
 * the PlayerPrefs key "notice.text".
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeBoardCtrl : MonoBehaviour {
    public Text detail;

	public void init(){
        var text = PlayerPrefs.GetString("notice.text");
        // A missing or empty stored value keeps the prefab's default text.
        if(!string.IsNullOrEmpty(text)){
            detail.text = text;
        }
    }

    public void close(){
        Destroy(this.gameObject);
    }

    public static void Show() {
        var toast = GameObject.FindGameObjectWithTag("ToastUI");
        var settingLayer = Instantiate(Resources.Load("Prefabs/UI/NoticeBoard")) as GameObject;
        settingLayer.transform.SetParent(toast.transform, false);
        settingLayer.GetComponent<NoticeBoardCtrl>().init();
    }
}
