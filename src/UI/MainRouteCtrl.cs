/*
 * Switches the main screen between four pages held in pages: index 0 is fun, 1 level, 2 rank and 3
 * the treasure box. Each show method first hides every page through clear, then calls show on the
 * chosen page's controller, passing the box type and a suit where the treasure page needs them.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.MainUI;
using Treasure;
using System.Collections.Generic;

namespace UI
{
	//主界面路由
	public class MainRouteCtrl:MonoBehaviour
	{
		public List<GameObject> pages;

	    //打开宝箱界面
		public void showTreasurePage(Treasure.BoxType t)
		{
			clear ();

			GameObject p = pages [3];
			// The treasure page receives a suit built from these fixed constructor and index
			// values.
			Suit s = new Suit (0, 0, 4);
			s.avatarIndex = 27;
		    s.dressIndex = 6;
			p.GetComponent<TreasureBoxPattenPage> ().show (t,s);
		}

        //打开宝箱界面
        public void showTreasurePage()
        {
            clear();

            GameObject p = pages[3];
            //优先打开金色宝箱
            if (TreasureManager.getInstance().canOpenBox(Treasure.BoxType.Gold) == false && TreasureManager.getInstance().canOpenBox(BoxType.Silver))
            {
                // Reached only when gold cannot be opened and silver can; every other case,
                // including neither being openable, shows gold.
                Suit s = new Suit(0, 0, 4);
                s.avatarIndex = 7;
                s.dressIndex = 0;
                p.GetComponent<TreasureBoxPattenPage>().show(Treasure.BoxType.Silver, s);
            }
            else
            {
                Suit s = new Suit(0, 0, 4);
                s.avatarIndex = 27;
                s.dressIndex = 6;
                p.GetComponent<TreasureBoxPattenPage>().show(Treasure.BoxType.Gold, s);
            }
        }

        //打开Fun对战筹码界面
        public void showFunPatternPage()
		{
			clear ();

			GameObject p = pages [0];
			p.GetComponent<FunPatternPageCtrl> ().show ();
		}

		//打开闯关对战筹码界面
		public void showLevelPatternPage()
		{
			clear ();

			GameObject p = pages [1];
			p.GetComponent<LevelPatternPageCtrl> ().show ();
		}

		//打开排位对战筹码界面
		public void showRankPatternPage()
		{
			clear ();

			GameObject p = pages [2];
			p.GetComponent<RankPatternPageCtrl> ().show ();
		}

		//因为武器打开宝箱打开宝箱界面
		public void showTreasurePageByWeapon(Treasure.BoxType t, int weaponNum)
		{
			clear ();

			GameObject p = pages [3];
			p.GetComponent<TreasureBoxPattenPage> ().showByWeapon (t,weaponNum);
		}

		//因为皮肤打开宝箱界面
		public void showTreasurePageBySuit(Treasure.BoxType t, Suit suit)
		{
			clear ();

			GameObject p = pages [3];
			p.GetComponent<TreasureBoxPattenPage> ().show (t,suit);
		}

		//清理页面
		public void clear()
		{
			foreach (GameObject item in pages)
			{
				item.gameObject.SetActive (false);
			}
		}

		//获取页面路由
		public static MainRouteCtrl GetMainRouteCtrl()
		{
			// GameObject.Find matches only active objects, so this lookup depends on an active
			// object at "Canvas/Router".
			return GameObject.Find ("Canvas/Router").GetComponent<MainRouteCtrl>();
		}
	}
}
