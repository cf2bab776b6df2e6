/*
 * Exercises a set of small UI and utility components through the SceneTest base. Each test builds
 * the component on a GameObject, drives it with frames, elapsed time or pointer events, and
 * asserts on the state it changes. Most tests create the object inactive, attach and configure its
 * components, and only then activate it, so Awake and OnEnable run after setup. One test reads
 * DOTween's private tween list by reflection to check that pooled effect runs leave the count
 * where it started.
 */
using System.Collections.Generic;
using System.Reflection;
using Evidence;
using InformationResources;
using Mail;
using Notebook;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Pool;
using UnityEngine.UI;
using Utils;
using Utils.SceneManagement;
using Xunit;

namespace Tests
{
    public class SmallComponentsTests : SceneTest
    {
        /// <summary>Records the tint a state transition fades to, which the stand-in does not render.</summary>
        private class TintProbe : Graphic
        {
            /// <summary>
            /// Holds the last target colour passed to CrossFadeColor and stays at its default until
            /// a transition happens.
            /// </summary>
            public Color tint;

            /// <summary>
            /// Storing the target instead of fading lets an assertion read the state colour at
            /// once, without waiting out the duration.
            /// </summary>
            public override void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => tint = targetColor;
        }

        [Fact]
        public void CallbackEventsForwardLifecycleToInspectorListenersOnly()
        {
            var log = new List<string>();
            // The object is inactive here, so these listeners are in place before activation fires
            // onAwake and onEnable.
            var events = Add<UnityCallbackEvents>(Inactive("Events"));
            foreach (var name in new[] { "onAwake", "onEnable", "onStart", "onDisable" })
                EngineHost.AddPersistentListener(Get<UnityEvent>(events, name), (UnityAction)(() => log.Add(name)));
            Get<UnityEvent>(events, "onUpdate").AddListener(() => log.Add("onUpdate"));

            events.gameObject.SetActive(true);
            // Two frames give Start a chance to run and Update a chance to fire.
            Frames(2);
            events.gameObject.SetActive(false);

            Assert.Equal(new[] { "onAwake", "onEnable", "onStart", "onDisable" }, log);
        }

        [Fact]
        public void TextBadgeOfASingleClueLeavesNoTweenBehindAfterItsRun()
        {
            var go = Inactive("Vfx");
            // One object serves as textContainer, background Image and text holder at once.
            var textBox = new GameObject("Text", typeof(RectTransform)).AddComponent<Image>();
            textBox.transform.SetParent(go.transform, false);
            var vfx = Add<FlyingEvidencesVfx>(go, "rectTransform", go.AddComponent<RectTransform>(), "textContainer", textBox.gameObject, "background", textBox,
                "textMesh", textBox.gameObject.AddComponent<TextMeshProUGUI>(), "imageContainer", new GameObject("Image"));
            go.SetActive(true);
            // The factory always returns the same vfx, so every Get hands back that one instance,
            // which Play receives with the pool it belongs to.
            var pool = new ObjectPool<FlyingEvidencesVfx>(() => vfx);
            // GetField returns null if the private field is absent, and GetValue then throws.
            var tweens = (System.Collections.IList)typeof(DG.Tweening.DOTween).GetField("Tweens", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // The baseline is taken after a frame, so anything started during activation is
            // already in it.
            Frames();
            var before = tweens.Count;

            // Three one-second runs of the same instance show that reuse does not pile up tweens.
            for (var i = 0; i < 3; i++)
            {
                pool.Get().Play(1, new Color(1f, 0f, 0f), "Well", Vector3.zero, Vector3.one, () => { }, pool);
                Run(1f);
            }

            Assert.Equal(before, tweens.Count);
        }

        [Fact]
        public void MouseClickControllerSendsLeftAndRightClicksToTheirEventsAndIgnoresMiddle()
        {
            var log = new List<string>();
            var controller = Spawn<MouseClickController>();
            Get<UnityEvent>(controller, "onLeftClick").AddListener(() => log.Add("left"));
            Get<UnityEvent>(controller, "onRightClick").AddListener(() => log.Add("right"));

            // Middle is sent between the other two, so a stray entry from it would land between
            // "right" and "left".
            foreach (var button in new[] { PointerEventData.InputButton.Right, PointerEventData.InputButton.Middle, PointerEventData.InputButton.Left })
                Send<IPointerClickHandler>(controller, h => h.OnPointerClick(Pointer(1, button)));

            Assert.Equal(new[] { "right", "left" }, log);
        }

        [Fact]
        public void MultiImageButtonTintsEveryChildGraphicWithTheStatesColour()
        {
            var go = Inactive("Button");
            // The second probe sits on a child object, so the test covers tinting beyond the
            // button's own graphic.
            var probes = new[] { Add<TintProbe>(go), Add<TintProbe>(new GameObject("Label")) };
            probes[1].transform.SetParent(go.transform, false);
            var button = Add<MultiImageButton>(go);
            go.SetActive(true);
            var colors = button.colors;

            Send<IPointerEnterHandler>(button, h => h.OnPointerEnter(Pointer()));
            Assert.All(probes, p => Assert.Equal(colors.highlightedColor, p.tint));
            Send<IPointerDownHandler>(button, h => h.OnPointerDown(Pointer()));
            Assert.All(probes, p => Assert.Equal(colors.pressedColor, p.tint));
            // Clearing interactable alone, with no further pointer event, must move every graphic
            // to disabledColor.
            button.interactable = false;
            Assert.All(probes, p => Assert.Equal(colors.disabledColor, p.tint));
        }

        [Fact]
        public void CanvasComponentsSetTheirSiblingAndSkipWhenItIsMissing()
        {
            var go = Inactive("Dropdown");
            var group = Add<CanvasGroup>(go);
            var canvas = Add<Canvas>(go);
            Add<DropdownCanvasWorkaround>(go, "sortingLayerName", "Popup");
            var controller = Add<CanvasGroupController>(go);
            go.SetActive(true);
            controller.SetCanvasGroupAlpha(0.3f);
            Assert.Equal(0.3f, group.alpha);
            Assert.Equal("Popup", canvas.sortingLayerName);

            // This object has neither CanvasGroup nor Canvas; the test passes as long as
            // activation and SetCanvasGroupAlpha throw nothing.
            var bare = Inactive("Bare");
            Add<DropdownCanvasWorkaround>(bare);
            var bareController = Add<CanvasGroupController>(bare);
            bare.SetActive(true);
            bareController.SetCanvasGroupAlpha(0.3f);
        }

        [Fact]
        public void SignatureFillsItsImageOverHalfASecond()
        {
            var image = Add<Image>(new GameObject("Ink"));
            image.fillAmount = 0f;
            Spawn<Signature>("image", image).StartSignature();

            // At 0.26 s, just past half of the fill time, the fill must be partial; the wide range
            // tolerates easing. After 0.56 s in total it must be exactly 1.
            Run(0.26f);
            Assert.InRange(image.fillAmount, 0.1f, 0.99f);
            Run(0.3f);
            Assert.Equal(1f, image.fillAmount);
        }

        [Fact]
        public void TrashTextAndEvidenceIconShowWhatTheyAreGiven()
        {
            var label = Add<TextMeshProUGUI>(new GameObject("Label"));
            Spawn<TrashCategoryText>("text", label).UpdateText("People");
            var image = Add<Image>(new GameObject("Icon"));
            var icon = Spawn<EvidenceIcon>("icon", image);
            icon.Initialize(new Color(1f, 0f, 0f));
            icon.Hide();

            Assert.Equal("People", label.text);
            Assert.Equal(new Color(1f, 0f, 0f), image.color);
            // Hide is observed as the Image's GameObject going inactive.
            Assert.False(image.gameObject.activeSelf);
        }

        /// <summary>
        /// 7 rounds to 10; 10 is already a multiple and stays; 0 stays 0; -7 becomes -5, the next
        /// multiple toward larger values.
        /// </summary>
        [Theory]
        [InlineData(7, 5, 10)]
        [InlineData(10, 5, 10)]
        [InlineData(0, 5, 0)]
        [InlineData(-7, 5, -5)]
        public void RoundToWholeIntRoundsUpToAMultiple(int value, int whole, int expected)
            => Assert.Equal(expected, value.RoundToWholeInt(whole));
    }
}
