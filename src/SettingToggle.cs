/*
 * Mirrors a Toggle on the same GameObject. Turning it on invokes on, shows onBtn and hides offBtn;
 * turning it off does the reverse. Either object may be left unset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class SettingToggle : MonoBehaviour {

    public UnityEvent on;
    public UnityEvent off;

    public GameObject onBtn;
    public GameObject offBtn;

	void Awake () {
        // The Toggle only fires on a change, so the visuals at start come from the prefab.
        this.GetComponent<Toggle>().onValueChanged.AddListener((bool b)  =>{
            if(b){
                this.on.Invoke();
                if(onBtn){
                    onBtn.SetActive(true);
                }
                if (offBtn){
                    offBtn.SetActive(false);
                }
            } else {
                this.off.Invoke();
                if (onBtn){
                    onBtn.SetActive(false);
                }
                if (offBtn){
                    offBtn.SetActive(true);
                }
            }
        });
	}
}
