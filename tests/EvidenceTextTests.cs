/*
 * Tests the evidence text inside a full scene that BuildScene assembles. The scene holds settings,
 * a container with evidences 1 and 2, and a canvas carrying the cursor, a notebook, a scalable
 * object and a page with the text and its link counter. Each test moves the simulated mouse onto
 * character boxes found by OnCharacter or OnLink, then advances frames or time. It checks the
 * hovered evidence, the counter text and the two event counts gathered by listeners. Every test
 * calls BuildScene first, since all fields are filled there.
 */
using System.Collections.Generic;
using DeskObjects;
using DeskObjects.EvidenceText;
using DeskObjects.Textbook;
using InformationResources.EvidenceCollection;
using Plugins.ScriptableVariables;
using SO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Moduls;
using Xunit;

namespace Tests
{
    public class EvidenceTextTests : SceneTest
    {
        private EvidenceText text;
        private EvidenceContainer container;
        private TextMeshProUGUI counter;
        private ScalableDeskObject scaler;
        private BoolVar bookOpened;
        /// <summary>
        /// Incremented by the listener bound to onEvidenceExposed; xUnit makes a new instance per
        /// test, so it starts at zero each time.
        /// </summary>
        private int exposed;
        /// <summary>
        /// Incremented by the listener bound to onAllEvidencesExposed.
        /// </summary>
        private int allExposed;

        /// <summary>
        /// A canvas with the cursor, the notebook (no pages) and an opened page holding the text and
        /// its link counter; the cursor exposes a link after 1 s.
        /// </summary>
        private void BuildScene(bool autoCollect = false, string body = "Look at <link=\"1\">the well</link> and <link=\"2\">the farm</link>.")
        {
            // Two separate BoolVar assets both take autoCollect, so debug mode and auto-collect
            // are switched on or off together.
            Asset<GameSettings>("isDebugModeActive", Asset<BoolVar>("runtimeValue", autoCollect), "autoCollectEvidences", Asset<BoolVar>("runtimeValue", autoCollect));
            var category = Asset<CategoryType>("color", new Color(1f, 0f, 0f));
            var background = EngineHost.CreatePrefab("LinkBackground");
            Add<LinkBackground>(background, "canvasGroup", background.AddComponent<CanvasGroup>(), "background", background.AddComponent<Image>(), "rectTransform", background.transform);
            // Each evidence gets the numeric linkId used in a <link="n"> tag of the body, the
            // shared red category and a fresh subcategory.
            EvidenceData Data(int link) => Asset<EvidenceData>("linkId", link, "category", category, "subcategory", Asset<SubcategoryType>());
            container = Asset<EvidenceContainer>("evidences", new List<EvidenceData> { Data(1), Data(2) }, "backgroundPrefab", background.GetComponent<LinkBackground>());
            Spawn<GameManager>("container", container);

            // The canvas stays inactive while its children are wired, so their components start
            // only once every field is set.
            var canvas = Inactive("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            // Prefab handed to the cursor as vfxPrefab; the text box and the image box each get a
            // child for their text or count.
            var vfx = EngineHost.CreatePrefab("Vfx");
            var textBox = Child<Image>(vfx.transform);
            var imageBox = Child<Image>(vfx.transform);
            Add<FlyingEvidencesVfx>(vfx, "rectTransform", vfx.AddComponent<RectTransform>(), "textContainer", textBox.gameObject, "background", textBox,
                "textMesh", Child<TextMeshProUGUI>(textBox.transform), "imageContainer", imageBox.gameObject, "linkImage", imageBox, "linkCount", Child<TextMeshProUGUI>(imageBox.transform));
            var page = Child<Page>(canvas.transform);
            var cursor = Child<CustomCursor>(canvas.transform);
            // An exposeDuration of 1 s is the threshold the tests time against: 0.8 s of hovering
            // exposes nothing, while 0.8 + 0.3 = 1.1 s exposes the link.
            Set(cursor, "vfxPrefab", vfx.GetComponent<FlyingEvidencesVfx>(), "exposeDuration", 1f, "cursorImage", Child<Image>(cursor.transform),
                "progressImage", Child<Image>(cursor.transform), "playOneShotModule", cursor.gameObject.AddComponent<PlayOneShotModule>());
            scaler = Child<ScalableDeskObject>(canvas.transform);
            Set(scaler, "canvas", scaler.gameObject.AddComponent<Canvas>(), "scale", scaler.gameObject.AddComponent<VfxScaleModule>());
            var book = Child<Notebook.Notebook>(canvas.transform);
            bookOpened = Asset<BoolVar>();
            // The notebook has no pages; its changeCameraToOrtho var is bookOpened, which the
            // tests read to confirm the notebook opened after an exposure.
            Set(book, "coverPage", Child<RectTransform>(book.transform), "pages", new Notebook.NotebookPage[0]);
            Wire(book, "changeCameraToOrtho", bookOpened);

            text = Child<EvidenceText>(page.transform);
            text.text = body;
            Set(text, "evidenceContainer", container);
            Wire(text, "onEvidenceExposed", Asset<EventVar>());
            Wire(text, "onAllEvidencesExposed", Asset<EventVar>());
            // The event is reached by reflection, first the wrapper field and then its variable,
            // so a dispatch increments the test's counter.
            Get<EventVar>(Get<object>(text, "onEvidenceExposed"), "variable").BindListener(() => exposed++);
            Get<EventVar>(Get<object>(text, "onAllEvidencesExposed"), "variable").BindListener(() => allExposed++);
            var linkCounter = Child<LinkCounter>(page.transform);
            linkCounter.gameObject.AddComponent<CanvasGroup>();
            counter = Child<TextMeshProUGUI>(linkCounter.transform);
            Set(linkCounter, "evidences", counter, "exposed", Child<TextMeshProUGUI>(linkCounter.transform),
                "foreground", Child<Image>(linkCounter.transform), "background", Child<Image>(linkCounter.transform));

            // The page is initialized with the scaler and index 1, and OnOpenDone runs two frames
            // later; hovering in the tests starts only after this.
            canvas.SetActive(true);
            page.Initialize(scaler, 1);
            Frames(2);
            page.OnOpenDone();
        }

        private static T Child<T>(Transform parent) where T : Component
        {
            // The RectTransform is created together with the GameObject, so every child is
            // rect-based; SetParent with false keeps local values instead of the world position.
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>The screen point at the middle of a character's box.</summary>
        private Vector3 OnCharacter(int index)
        {
            // The midpoint of the bottom-left and top-right corners is the box centre in the
            // text's local space; TransformPoint turns it into the world point used as
            // EngineHost.MousePosition.
            var box = text.textInfo.characterInfo[index];
            return text.transform.TransformPoint((box.bottomLeft + box.topRight) / 2);
        }

        /// <summary>
        /// link indexes linkInfo in text order, not the link id: OnLink(0) hits &lt;link="1"&gt;,
        /// and in the glossary body OnLink(1) hits the glossary link.
        /// </summary>
        private Vector3 OnLink(int link) => OnCharacter(text.textInfo.linkInfo[link].linkTextfirstCharacterIndex);

        [Fact]
        public void HoveringALinkExposesItAfterTheExposeDurationAndSendsItsCluesToTheNotebook()
        {
            BuildScene();
            // Character 0 lies outside any link, so after the pointer enters the hovered evidence
            // stays null.
            EngineHost.MousePosition = OnCharacter(0);
            Send<IPointerEnterHandler>(text, h => h.OnPointerEnter(Pointer()));
            Frames(2);
            Assert.Null(CustomCursor.CurrentHoveredEvidence);

            EngineHost.MousePosition = OnLink(0);
            Frames(1);
            Assert.Same(container.GetLinkById(1), CustomCursor.CurrentHoveredEvidence);
            // 0.8 s is still below the 1 s expose duration, so nothing is exposed yet.
            Run(0.8f);
            Assert.Equal(0, exposed);

            Run(0.3f);
            Assert.Equal("1 / 2", counter.text);
            Assert.Equal((1, 0), (exposed, allExposed));
            // After 3 more seconds, exactly one LinkBackground of 82 by 20 sits under the text and
            // the notebook has been opened.
            Run(3f);
            var box = Assert.Single(text.GetComponentsInChildren<LinkBackground>()).GetComponent<RectTransform>();
            Assert.Equal(new Vector2(82, 20), box.sizeDelta);
            Assert.True(bookOpened.Value);

            EngineHost.MousePosition = OnLink(1);
            Frames(1);
            Assert.Same(container.GetLinkById(2), CustomCursor.CurrentHoveredEvidence);
            // The second and last link fires the all-exposed event but not the single-exposure
            // one, so the counts become (1, 1).
            Run(1.1f);
            Assert.Equal("2 / 2", counter.text);
            Assert.Equal((1, 1), (exposed, allExposed));
            // Once every link is exposed, the text stops being a raycast target.
            Assert.False(text.raycastTarget);
        }

        [Fact]
        public void ALinkWithoutANumberIsNoClueForTheCounterOrTheHover()
        {
            // The glossary link has no numeric id, so the counter total is 1, and hovering that
            // link yields no evidence.
            BuildScene(body: "Most patients ate <link=\"1\">raw sprouts</link>.\nSee <link=\"glossary\">EHEC</link>.");
            EngineHost.MousePosition = OnLink(1);
            Send<IPointerEnterHandler>(text, h => h.OnPointerEnter(Pointer()));
            Frames(2);
            Assert.Null(CustomCursor.CurrentHoveredEvidence);

            EngineHost.MousePosition = OnLink(0);
            // Exposing the only numbered link makes it the last one, so the expected counts are
            // allExposed 1 with exposed still 0.
            Run(1.1f);
            Assert.Equal("1 / 1", counter.text);
            Assert.Equal((0, 1), (exposed, allExposed));
        }

        [Fact]
        public void AutoCollectInDebugModeExposesEveryLinkWithoutHovering()
        {
            // With auto-collect, both links are exposed one frame after opening without any
            // pointer input and raise the same events as hovering.
            BuildScene(autoCollect: true);
            Frames(1);
            Assert.Equal("2 / 2", counter.text);
            Assert.Equal((1, 1), (exposed, allExposed));
            Run(3f);
            Assert.Equal(2, text.GetComponentsInChildren<LinkBackground>().Length);
            // After the exposures play out, the counter's text object is hidden.
            Assert.False(counter.gameObject.activeSelf);
            Assert.True(bookOpened.Value);
        }

        [Fact]
        public void ADoubleClickClosesTheTextThroughItsScalerAndEndsTheSearch()
        {
            BuildScene();
            // The object is scaled up and given 0.3 s before the hover starts.
            scaler.Scale();
            Run(0.3f);
            EngineHost.MousePosition = OnLink(0);
            Send<IPointerEnterHandler>(text, h => h.OnPointerEnter(Pointer()));
            Frames(1);
            Assert.NotNull(CustomCursor.CurrentHoveredEvidence);

            // A click count of 2 is what counts as a double click here.
            Send<IPointerClickHandler>(text, h => h.OnPointerClick(Pointer(clickCount: 2)));
            Frames(1);
            // The double click scales the object back, clears the hover and deactivates the
            // cursor; a later pointer enter held for 1.5 s, past the 1 s duration, still exposes
            // nothing.
            Assert.False(scaler.GetScaleStatus());
            Assert.Null(CustomCursor.CurrentHoveredEvidence);
            Assert.False(CustomCursor.Instance.gameObject.activeSelf);
            Send<IPointerEnterHandler>(text, h => h.OnPointerEnter(Pointer()));
            Run(1.5f);
            Assert.Null(CustomCursor.CurrentHoveredEvidence);
            Assert.Equal(0, exposed);
        }
    }
}
