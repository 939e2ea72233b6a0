/*
 * Shows a reward dialog holding one item view, built from the item with id 1 and a count equal to
 * the given gold. The static show overloads instantiate the dialog prefab, fill it, store the
 * close callback and can hide the gold display. continueFight runs that callback and then destroys
 * the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class GetGoldDialogCtrl : MonoBehaviour
    {
        public Action onClosed;

        public GameObject goldDisplay;

        [SerializeField]
        private Transform goldTf;

        private void Start()
        {
        }

        public void init(int gold)
        {
            // Each call builds a fresh item view under goldTf, so calling init twice leaves two
            // items.
            GameObject itemGo = GameObject.Instantiate(global::Common.ResourcesManager.getPrefab("Item"));
            itemGo.transform.SetParent(goldTf, false);
            itemGo.GetComponent<ItemCtrl>().init(new Item.ItemInfo(Item.ItemManager.getInstance().get(1), gold), false, true);
        }

        public void continueFight()
        {
            if (onClosed != null)
            {
                onClosed();
            }

            Destroy(gameObject);
        }

        public static void show(Transform parent, int gold, Action onClosed = null, bool showGold = true)
        {
            GameObject prefab = GameObject.Instantiate(global::Common.ResourcesManager.getPrefab("GetGoldDialog"));
            prefab.transform.SetParent(parent, false);
            GetGoldDialogCtrl ctrl = prefab.GetComponent<GetGoldDialogCtrl>();
            ctrl.init(gold);
            ctrl.onClosed = onClosed;

            if (!showGold)
            {
                ctrl.goldDisplay.SetActive(false);
            }
        }

        public static void show(int gold, Action onClosed = null, bool showGold = true)
        {
            // Needs an active object tagged ToastUI; without one the lookup returns null and
            // .transform throws.
            show(GameObject.FindGameObjectWithTag("ToastUI").transform, gold, onClosed, showGold);
        }
    }
}
