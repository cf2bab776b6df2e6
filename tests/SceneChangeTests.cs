/*
 * Checks what LoadScene does to scriptable variables and listeners when a registered scene
 * replaces the current one. Vars builds an int and an int list whose defaults are 2 and [1, 2] but
 * whose live values are 9 and [1, 2, 7], so a reset is visible. Listener records into heard every
 * value its reader reports.
 */
using System.Collections.Generic;
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils.SceneManagement;
using Xunit;

namespace Tests
{
    public class SceneChangeTests : SceneTest
    {
        /// <summary>
        /// Shared by every listener in a test, including one in the old scene.
        /// </summary>
        private readonly List<int> heard = new List<int>();

        /// <summary>An IntListener whose reader binds its On Value Changed event through unityEventData.</summary>
        private IntListener Listener(IntVar score)
        {
            var listener = Add<IntListener>(Inactive("Listener"));
            Wire(listener, "intReader", score);
            var changed = new IntEvent();
            changed.AddListener(heard.Add);
            Set(Get<IntReader>(listener, "intReader"), "unityEventData", new[] { new UnityEventData { useUnityEvent = true } }, "unityEvents", new[] { changed });
            listener.gameObject.SetActive(true);
            return listener;
        }

        private static (IntVar score, IntCollectionVar items) Vars(bool resetOnSceneChange)
        {
            var score = EngineHost.CreateAsset<IntVar>();
            Set(score, "varComponent", Asset<DefaultIntVarComponent>("ownerVar", score, "defaultValue", 2, "resetOnSceneChange", resetOnSceneChange));
            // Loaded only after its component is set, so the component is in place when the asset
            // starts.
            EngineHost.Load(score);
            var items = Asset<IntCollectionVar>("defaultValue", new List<int> { 1, 2 }, "resetOnSceneChange", resetOnSceneChange);
            score.Value = 9;
            items.Add(7);
            return (score, items);
        }

        [Fact]
        public void LoadResetsVarsAndSetsUpTheNewScenesListenersAfterTheLoad()
        {
            var (score, items) = Vars(true);
            EngineHost.RegisterScene("Desk", () => Listener(score));
            Spawn<LoadScene>().Load("Desk");
            // Built in the old scene after the pause: its request waits and its owner dies with the scene.
            var old = Listener(score);

            Frames();
            Assert.Equal(2, score.Value);
            Assert.Equal(new[] { 1, 2 }, new[] { items.Get(0), items.Get(1) });
            Assert.Equal(2, items.Count);
            // Unity's equality operator reports a destroyed object as null.
            Assert.True(old == null);
            score.Value = 5;
            // Only 5 is heard: the old listener is gone, and the reset to 2 reached no listener.
            Assert.Equal(new[] { 5 }, heard);
        }

        [Fact]
        public void AsyncLoadByNameReplacesTheSceneWithTheNamedOne()
        {
            var built = 0;
            EngineHost.RegisterScene("Menu", () => built++);
            var loader = Spawn<LoadScene>();

            loader.LoadSceneAsync("Menu");
            Frames(3);

            Assert.Equal(1, built);
            // The factory ran exactly once, and the loader belonged to the replaced scene, so it
            // was destroyed with it.
            Assert.True(loader == null);
        }

        [Fact]
        public void VarsThatDoNotResetOnSceneChangeTakeTheDefaultOnceWhenEnabled()
        {
            var (score, items) = Vars(false);
            EngineHost.RegisterScene("Desk", () => { });
            Spawn<LoadScene>().Load("Desk");
            Frames();
            // Without reset the values survive the load: 9 and [1, 2, 7].
            Assert.Equal(9, score.Value);
            Assert.Equal(new[] { 1, 2, 7 }, new[] { items.Get(0), items.Get(1), items.Get(2) });
        }
    }
}
