/*
 * Checks the home page's rate prompt under a remote config that enables comments. An HTTP server
 * started in the test serves the config and the notice, and its URL reaches the game through the
 * STICKMAN_SERVER environment variable, which the finally block clears. Main is reloaded after the
 * flag arrives, after markComment and after the feedback is sent, so each prompt decision is made
 * on a fresh load of the scene. Disliking opens the feedback dialog, which rejects a short text
 * and accepts a five-character one.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Common;
using GameServerStub;
using UI.Dialog;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>J18: the home page's rate prompt under the remote flag, and the feedback it leads to.</summary>
    public class RatePromptTests
    {
        [Fact]
        public void J18_HomePageOffersTheRatePromptAndDislikeAsksForFeedbackOfFiveCharacters()
        {
            if (Isolated.Run(this)) return;
            SaveData.getInstance().Guide = 3;
            // Marks the privacy dialog as already shown, so it does not cover the home page.
            PlayerPrefs.SetInt("privacy_show", 1);
            // The first JSON is the remote config with showComment on; the second is an empty
            // notice.
            using var server = new SdkServer("{\"adCd\":30,\"showComment\":true}", "{\"notice\":\"\"}").Start();
            Environment.SetEnvironmentVariable("STICKMAN_SERVER", server.Url);
            try
            {
                BootTests.Boot(3);
                var clock = Stopwatch.StartNew();
                while (!GameManager.Instance.showComment && clock.ElapsedMilliseconds < 10000) EngineLoop.Step();
                SceneManager.LoadScene("Main");
                EngineLoop.Run(5);
                Assert.Null(Object.FindObjectOfType<CommentDialogCtrl>()); // CommentManager does not allow it yet
                CommentManager.markComment();
                SceneManager.LoadScene("Main");
                EngineLoop.Run(5);
                Object.FindObjectOfType<CommentDialogCtrl>().unlike();
                EngineLoop.Run(30);
                Assert.Null(Object.FindObjectOfType<CommentDialogCtrl>());
                Assert.True(CommentManager.hasCommented());

                var feedback = Object.FindObjectOfType<FeedbackDialogCtrl>();
                // The input field is private, so it is read by reflection to type into it.
                var input = (InputField)typeof(FeedbackDialogCtrl).GetField("inputContent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(feedback);
                // Four characters, which is one short of the length the submit accepts, so the
                // dialog stays open.
                input.text = "slow";
                feedback.submit();
                EngineLoop.Run(30);
                Assert.NotNull(Object.FindObjectOfType<FeedbackDialogCtrl>());
                input.text = "laggy";
                feedback.submit();
                EngineLoop.Run(30);
                Assert.Null(Object.FindObjectOfType<FeedbackDialogCtrl>());
                SceneManager.LoadScene("Main");
                EngineLoop.Run(5);
                Assert.Null(Object.FindObjectOfType<CommentDialogCtrl>()); // answered once, not offered again
                Isolated.NoErrors();
            }
            finally
            {
                // Clears the variable even when an assertion fails, so later tests do not use this
                // server.
                Environment.SetEnvironmentVariable("STICKMAN_SERVER", null);
            }
        }
    }
}
