using UI;
using UnityEngine;

namespace Host
{
    public static partial class SceneTable
    {
        /// <summary>"Settle": SettleCtrl opens the chapter's result page under itself.</summary>
        static void RegisterSettle()
        {
            EngineLoop.RegisterScene("Settle", () =>
            {
                Child<SettleCtrl>(Canvas(), "Settle");
                Camera();
            });
        }
    }
}
