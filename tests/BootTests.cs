/*
 * Boots the game through a Harness and checks the start, the save across boots, the context stack
 * and the event bus. The boot tests read the scene, TimeManager and the Finished flag as soon as
 * the Harness constructor returns, so the boot has run by then. The no-server test swaps
 * Console.Error for a StringWriter around that constructor and restores it in finally. The stack
 * test writes two prefab files that name StackTestView into Resources under
 * AppContext.BaseDirectory, pushes one context, pops once, and compares the calls that
 * StackTestView appended to its static Log. The event-bus test uses a new XJEventManager of its
 * own instead of the shared Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using ZendaRa;

namespace Tests
{
    /// <summary>
    /// The start and the framework under it: booting against the game server stand-in, the save across boots,
    /// the screen stack and the event bus.
    /// </summary>
    public class BootTests
    {
        [Fact]
        public void BootReachesTheHomeSceneOnServerTime()
        {
            using var game = new Harness();

            Assert.Equal("HomeScene", EngineLoop.ActiveScene);
            Assert.False(game.Finished);
            int serverNow = (int)(DateTime.UtcNow - new DateTime(2015, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            Assert.InRange(TimeManager.Instance.TimeStamp, serverNow - 60, serverNow + 60);
        }

        [Fact]
        public void WithoutServerTheBootReportsServerErrorAndQuits()
        {
            var errors = new StringWriter();
            TextWriter stderr = Console.Error;
            // Redirected before the Harness exists, since the failing boot writes during
            // construction: Finished is already true on the next line.
            Console.SetError(errors);
            try
            {
                using var game = new Harness(withServer: false);

                Assert.True(game.Finished);
                // The boot stops in LoaderScene and never reaches HomeScene.
                Assert.Equal("LoaderScene", EngineLoop.ActiveScene);
                Assert.Contains("SERVER_ERROR", errors.ToString());
            }
            finally
            {
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void HeroValuesSurviveASecondBoot()
        {
            using var game = new Harness();
            CharacterData hero = StrategyGameData.Instance.characterDataArray[2];
            hero.Employ = true;
            hero.Skill3 = 5;
            hero.AdsFinished = 2;

            game.Reboot();

            // hero is read again after Reboot so the checks see the reloaded data, not the object
            // that was written to before.
            hero = StrategyGameData.Instance.characterDataArray[2];
            Assert.True(hero.Employ);
            Assert.Equal(5, hero.Skill3);
            Assert.Equal(2, hero.AdsFinished);
        }

        [Fact]
        public void StackPausesResumesAndEntersInOrderWhenAViewPushesFromOnEnter()
        {
            // Two test views' prefabs, beside the game's own in the program's Resources.
            string outerFile = Path.Combine(AppContext.BaseDirectory, "Resources", "View", "UI", "StackOuter.prefab");
            string innerFile = Path.Combine(AppContext.BaseDirectory, "Resources", "View", "UI", "StackInner.prefab");
            // Both prefabs hold the same text; the two views differ only by name, which
            // StackTestView's OnEnter compares.
            File.WriteAllText(outerFile, ". : StackTestView\n");
            File.WriteAllText(innerFile, ". : StackTestView\n");
            using var game = new Harness();
            ContextManager.Instance.Init();
            UIManager.Instance.Init();
            // Log is static and keeps entries from earlier tests and from the boot, so it is
            // emptied just before the push.
            StackTestView.Log.Clear();
            var outer = new BaseContext(UIManager.Instance.GetUIType("StackOuter"));

            // Expected order: the push runs outer's InitOnce and OnEnter. That OnEnter pushes
            // inner, which pauses outer before inner's InitOnce and OnEnter run. The single Pop
            // then exits inner and resumes outer.
            ContextManager.Instance.Push(outer);
            ContextManager.Instance.Pop();

            Assert.Equal(new[]
            {
                "StackOuter.InitOnce", "StackOuter.OnEnter", "StackOuter.OnPause",
                "StackInner.InitOnce", "StackInner.OnEnter",
                "StackInner.OnExit", "StackOuter.OnResume",
            }, StackTestView.Log);
            // After the single Pop the outer context is on top again.
            Assert.Same(outer, ContextManager.Instance.PeekOrNull());
            // The popped view's object stays under Canvas but is inactive.
            Assert.False(GameObject.Find("Canvas").transform.Find("StackInner").gameObject.activeSelf);
            File.Delete(outerFile);
            File.Delete(innerFile);
        }

        [Fact]
        public void AHandlerMayRemoveItselfWhileTheEventIsPosted()
        {
            // A new manager, so the listeners added here touch no other test.
            var events = new XJEventManager();
            int once = 0, always = 0;
            EventHandler removesItself = null;
            removesItself = (sender, e) =>
            {
                once++;
                // A handler that removes itself during the first post must not stop the second
                // handler in that post. On the second post only the second handler runs, so once
                // ends at 1 and always at 2.
                events.RemoveListener(XJEventType.GAME_END_WIN, removesItself);
            };
            events.AddListener(XJEventType.GAME_END_WIN, removesItself);
            events.AddListener(XJEventType.GAME_END_WIN, (sender, e) => always++);

            events.PostNotification(XJEventType.GAME_END_WIN, null, EventArgs.Empty);
            events.PostNotification(XJEventType.GAME_END_WIN, null, EventArgs.Empty);

            Assert.Equal(1, once);
            Assert.Equal(2, always);
        }
    }

    /// <summary>A view that logs its stack calls; "StackOuter" pushes "StackInner" from OnEnter.</summary>
    public class StackTestView : BaseView
    {
        /// <summary>
        /// Static, so both view instances append to one list in call order; a test must clear it
        /// before use.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        public override void InitOnce()
        {
            // Each override calls its base first and logs after it.
            base.InitOnce();
            Log.Add(name + ".InitOnce");
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            Log.Add(name + ".OnEnter");
            if (name == "StackOuter")
            {
                // Only the outer view pushes; inner's OnEnter adds nothing, so the chain ends at
                // two contexts.
                ContextManager.Instance.Push(new BaseContext(UIManager.Instance.GetUIType("StackInner")));
            }
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            Log.Add(name + ".OnExit");
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            Log.Add(name + ".OnPause");
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            Log.Add(name + ".OnResume");
        }
    }
}
