using System.Collections.Generic;
using System.Reflection;
using AdSdkStub;
using Lean.Localization;
using UI;
using UI.MainUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The scene table: for each scene the game loads, the root objects a Unity scene would hold.
    /// Everything else comes from the placeholder rule.
    /// </summary>
    public static partial class SceneTable
    {
        /// <summary>The ad SDK's Java side, as the game reaches it.</summary>
        public static AdSdk Ads { get; private set; }

        public static void Register()
        {
            Ads = AdSdk.Install();
            EngineLoop.RegisterScene("Init", () =>
            {
                Set(Root<Init>("Init"), "icons", new[] { Resources.Load<Sprite>("Splash/icon_0"), Resources.Load<Sprite>("Splash/icon_1") });
                Root<LeanLocalization>("LeanLocalization");
                Camera();
            });
            EngineLoop.RegisterScene("Menu", () =>
            {
                Root<GameManager>("GameManager");
                Root<SpManager>("SpManager");
                Root<Audio.AudioManager>("AudioManager");
                Root<LocalTimerManager>("LocalTimerManager");
                Root<UnityMainThreadDispatcher>("UnityMainThreadDispatcher");
            });
            EngineLoop.RegisterScene("Main", () =>
            {
                Transform canvas = Canvas();
                var pages = new List<GameObject>
                {
                    Pack(Child<FunPatternPageCtrl>(canvas, "FunPatternPage"), "Image SA", Duel.DuelType.One),
                    Pack(Child<LevelPatternPageCtrl>(canvas, "LevelPatternPage"), "SA", Duel.DuelType.Level),
                    RankExtras(Pack(Child<RankPatternPageCtrl>(canvas, "RankPatternPage"), "SA", Duel.DuelType.Rank)),
                    Treasure(Child<TreasureBoxPattenPage>(canvas, "TreasureBoxPage")),
                };
                // each page's own top bar, two levels below it: its Home closes the page
                pages.ForEach(page => Child<TopToolbarCtrl>(Child<Transform>(page.transform, "TopBar"), "TopToolbar"));
                pages.ForEach(page => page.SetActive(false));
                Child<MainRouteCtrl>(canvas, "Router").pages = pages;
                Child<HomePageCtrl>(canvas, "HomePage");
                Child<TopToolbarCtrl>(canvas, "TopToolbar");
                Child<Gold.GoldDisplayCtrl>(canvas, "GoldDisplay");
                Child<SpBar>(canvas, "SpBar");
                Child<DebugCtrl>(canvas, "GM");
                NeZha(canvas);
                CardMaster(canvas);
                Camera();
            });
            RegisterSettle();
            RegisterDuel();
            RegisterRank();
            RegisterGuide();
        }

        /// <summary>A root object carrying T.</summary>
        public static T Root<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>A child of parent carrying T.</summary>
        public static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A mode page's weapon and skin board at parent/WeaponAndSkinPack: the four picker
        /// toggles (1P weapon, 1P skin, 2P weapon, 2P skin), each opening its side's board, and a
        /// weapon and a skin view a side; a weapon view's close event closes the board.
        /// </summary>
        static GameObject Pack(Component page, string parent, Duel.DuelType duelType)
        {
            var pack = Child<Pack.WeaponAndSkinPack>(page.transform.Find(parent), "WeaponAndSkinPack");
            pack.duelType = duelType;
            pack.pickers = new List<Toggle>();
            for (int i = 0; i < 4; i++)
            {
                bool isLeft = i < 2;
                pack.pickers.Add(Child<Toggle>(pack.transform, "Picker" + i));
                pack.pickers[i].onValueChanged.AddListener(on => pack.showBoard(isLeft));
            }
            pack.boardAnimates = new List<Animation> { Child<Animation>(pack.transform, "BoardLeft"), Child<Animation>(pack.transform, "BoardRight") };
            pack.weaponPacks = new List<Pack.WeaponPackView> { Child<Pack.WeaponPackView>(pack.transform, "WeaponLeft"), Child<Pack.WeaponPackView>(pack.transform, "WeaponRight") };
            pack.skinPacks = new List<Pack.SkinPackView> { Child<Pack.SkinPackView>(pack.transform, "SkinLeft"), Child<Pack.SkinPackView>(pack.transform, "SkinRight") };
            // the boards' choices reach the page's handlers, as the scene's persistent listeners do
            foreach (var view in pack.weaponPacks) Listen(view.packChooseEvent, page, "chooseWeaponEvent");
            foreach (var view in pack.skinPacks) Listen(view.packChooseEvent, page, "chooseSkinEvent");
            foreach (var view in pack.weaponPacks) (view.closeBoard = new UnityEvent()).AddListener(pack.closeBoard);
            pack.skinPacks.ForEach(view => view.newSkinDialog = Resources.Load<GameObject>("Prefabs/UI/NewSkinDialog"));
            return page.gameObject;
        }

        /// <summary>Adds page.method (when the page has it) as a listener of a board's choice event.</summary>
        static void Listen(Pack.PackChooseEvent choice, Component page, string method)
        {
            var m = page.GetType().GetMethod(method);
            if (m != null) choice.AddListener((UnityAction<bool, int>)m.CreateDelegate(typeof(UnityAction<bool, int>), page));
        }

        /// <summary>The treasure page's per-box lists (silver, gold), indexed by BoxType.</summary>
        static GameObject Treasure(TreasureBoxPattenPage page)
        {
            foreach (var list in new[] { "containers", "packs", "selectedStates", "redPoints" })
                Set(page, list, Blanks(page.transform, list, 2));
            page.containers.ForEach(box => box.AddComponent<UI.Common.GridLayoutScroll>()); // scrolls to a chosen item
            // the open button's animators (free, silver key, gold key); its open event opens the box
            var open = Child<OpenTreasureBoxBtnCtrl>(page.transform, "OpenButton");
            open.animators = Blanks(page.transform, "animator", 3);
            (open.openEvent = new UnityEvent()).AddListener(page.btnOpen);
            // the detail: its outline colours, indexed by quality 1..4, and its title's outline
            var detail = Child<TreasureDetail>(page.transform, "TreasureDetail");
            detail.outlineColores = new List<Color>(new Color[5]);
            Child<Outline>(detail.transform, "title");
            return page.gameObject;
        }

        /// <summary>
        /// The NeZha event's home entry and its page, with a day tab a mission group (7), in the
        /// reverse order MissionTabCtrl expects; a tab's title sprites are edge and middle. The
        /// tabs' toggles share a group and call their tab's onSelected; a day's cards start hidden.
        /// The progress bar's range is the count of missions, as its value is the count completed.
        /// </summary>
        static void NeZha(Transform canvas)
        {
            var page = Child<NeZhaActivityPageCtrl>(canvas, "NeZhaActivityPage");
            var progress = Child<MissionProgressCtrl>(page.transform, "MissionProgress");
            Child<Slider>(progress.transform, "progressBar").maxValue = ConfigsManager.getInstance().neZhaActivityConfig.neZhaMissions.Count;
            var tabs = Child<MissionTabCtrl>(page.transform, "MissionTab");
            var group = tabs.gameObject.AddComponent<ToggleGroup>();
            for (int day = 7; day > 0; day--)
            {
                var tab = Child<MissionTabItemCtrl>(tabs.transform, "Day" + day);
                tab.index = day;
                tab.titleImg = new Sprite[2];
                tab.pressedTitleImg = new Sprite[2];
                var toggle = Child<Toggle>(tab.transform, "toggle");
                toggle.group = group;
                toggle.onValueChanged.AddListener(on => tab.onSelected());
                Child<Transform>(tab.transform, "cardContent").gameObject.SetActive(false);
            }
            page.gameObject.SetActive(false);
            Child<NeZhaExtranceCtrl>(canvas, "NeZhaExtrance");
        }

        /// <summary>The Card Master event's home entry and its page, hidden until the entry opens it.</summary>
        static void CardMaster(Transform canvas)
        {
            Child<CardMasterActivityPageCtrl>(canvas, "CardMasterActivityPage").gameObject.SetActive(false);
            Child<CardMasterExtranceCtrl>(canvas, "CardMasterExtrance");
        }

        /// <summary>n blank children named name0, name1, ...</summary>
        static List<GameObject> Blanks(Transform parent, string name, int n)
        {
            var list = new List<GameObject>();
            for (int i = 0; i < n; i++) list.Add(Child<Transform>(parent, name + i).gameObject);
            return list;
        }

        /// <summary>"Canvas" with its "ToastUI" child tagged ToastUI, where dialogs open.</summary>
        public static Transform Canvas()
        {
            var canvas = new GameObject("Canvas");
            var toast = new GameObject("ToastUI");
            toast.tag = "ToastUI";
            toast.transform.SetParent(canvas.transform, false);
            return canvas.transform;
        }

        static void Camera()
        {
            Root<Camera>("Main Camera").gameObject.tag = "MainCamera";
        }

        /// <summary>Sets a serialized field the scene gives a value (an array's length, say).</summary>
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
