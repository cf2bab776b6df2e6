/*
 * Covers the debug-mode key toggle, the camera perspective switch and the aspect-ratio fitter,
 * each built inactive, wired, activated and then driven by simulated key presses, a variable
 * change or a new screen size.
 */
using Plugins.ScriptableVariables;
using UnityEngine;
using Utils;
using Xunit;

namespace Tests
{
    public class DebugAndCameraTests : SceneTest
    {
        /// <summary>
        /// Presses shift, then D, releases D, then shift, with frames between steps so each change
        /// is seen separately; passing KeyCode.None presses D alone.
        /// </summary>
        private static void Tap(KeyCode shift)
        {
            EngineHost.SetKey(shift, true);
            EngineHost.SetKey(KeyCode.D, true);
            Frames();
            EngineHost.SetKey(KeyCode.D, false);
            Frames();
            EngineHost.SetKey(shift, false);
            Frames();
        }

        [Fact]
        public void LeftShiftAndDTogglesDebugModeOnRelease()
        {
            var debug = Asset<BoolVar>();
            var manager = Add<DebugManager>(Inactive("Debug"));
            Wire(manager, "debugVar", debug);
            manager.gameObject.SetActive(true);

            Tap(KeyCode.LeftShift);
            Assert.True(debug.Value);
            // D alone and right shift with D leave the flag on; only left shift toggles it.
            Tap(KeyCode.None);
            Tap(KeyCode.RightShift);
            Assert.True(debug.Value);
            Tap(KeyCode.LeftShift);
            Assert.False(debug.Value);
        }

        [Fact]
        public void PerspectiveVarSwitchesTheCameraBetweenOrthographicAndPerspective()
        {
            var perspective = Asset<BoolVar>();
            var go = Inactive("Camera");
            var cam = Add<Camera>(go);
            var changer = Add<ChangeCameraPerspective>(go, "cam", cam);
            Wire(changer, "onPerspectiveChangeEvent", perspective);
            go.SetActive(true);

            // True selects orthographic and false perspective.
            perspective.Value = true;
            Assert.True(cam.orthographic);
            perspective.Value = false;
            Assert.False(cam.orthographic);
        }

        [Theory]
        [InlineData(2560, 1080, 0.125f, 0f, 0.75f, 1f)]
        [InlineData(1920, 1200, 0f, 0.05f, 1f, 0.9f)]
        public void FitterCentresTheTargetAspectInTheWindow(int width, int height, float x, float y, float w, float h)
        {
            var go = Inactive("Camera");
            Add<AspectRatioCameraFitter>(go, "cam", Add<Camera>(go));
            go.SetActive(true);
            EngineHost.ScreenSize(width, height);
            Frames();

            var rect = go.GetComponent<Camera>().rect;
            // All four rect values are compared within 1e-4.
            Assert.Equal(new[] { x, y, w, h }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Mathf.Abs(a - b) < 1e-4f);
        }
    }
}
