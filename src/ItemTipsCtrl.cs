/*
 * Tooltip popup. show instantiates the ItemTips prefab under a parent, by default the object
 * tagged ToastUI, moves it to a world position and fills in the title, colour and description;
 * hide destroys it.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class ItemTipsCtrl : MonoBehaviour {

    [SerializeField] private Text txtTitle;
    [SerializeField] private Text txtDesc;

    // Use this for initialization
    void Start() {
        
    }

    public void init(string title, Color titleColor, string desc)
    {
        txtTitle.text = title;
        txtTitle.color = titleColor;
        txtDesc.text = desc;
    }

    public void hide()
    {
        Destroy(gameObject);
    }

    public static void show(Transform parent, Vector3 pos, string title, Color titleColor, string desc)
    {
        GameObject tipsPrefab = ResourcesManager.getPrefab("ItemTips");
        var tipsObject = Instantiate(tipsPrefab);
        tipsObject.transform.SetParent(parent, false);
        // Parenting uses worldPositionStays false, then position is set in world space, so the
        // popup lands at the exact pos the caller passed.
        tipsObject.transform.position = pos;
        tipsObject.GetComponent<ItemTipsCtrl>().init(title, titleColor, desc);
    }

    public static void show(Vector3 pos, string title, Color titleColor, string desc)
    {
        show(GameObject.FindGameObjectWithTag("ToastUI").transform, pos, title, titleColor, desc);
    }

}
