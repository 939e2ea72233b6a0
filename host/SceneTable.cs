using System.Collections.Generic;
using System.Reflection;
using AdSdkStub;
using Lean.Localization;
using UI;
using UI.MainUI;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scene table: for each scene the game loads, the root objects a Unity scene would hold.
    /// Everything else comes from the placeholder rule.
    /// </summary>
    public static class SceneTable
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
                    Child<FunPatternPageCtrl>(canvas, "FunPatternPage").gameObject,
                    Child<LevelPatternPageCtrl>(canvas, "LevelPatternPage").gameObject,
                    Child<RankPatternPageCtrl>(canvas, "RankPatternPage").gameObject,
                    Child<TreasureBoxPattenPage>(canvas, "TreasureBoxPage").gameObject,
                };
                pages.ForEach(page => page.SetActive(false));
                Child<MainRouteCtrl>(canvas, "Router").pages = pages;
                Child<HomePageCtrl>(canvas, "HomePage");
                Child<TopToolbarCtrl>(canvas, "TopToolbar");
                Child<Gold.GoldDisplayCtrl>(canvas, "GoldDisplay");
                Child<SpBar>(canvas, "SpBar");
                Camera();
            });
            EngineLoop.RegisterScene("Guide1", () =>
            {
                Canvas();
                Camera();
            });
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
