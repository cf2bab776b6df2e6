/*
 * Drives desk objects on an 800 by 600 canvas: double-click zooming where only one object stays
 * zoomed, pointer dragging clamped to the canvas, and a textbook whose opening page depends on a
 * cover page. Scalable builds a zoomable object whose button forwards clicks to
 * ObjectFieldButtonPressed. The textbook test reuses it and opens the book from the scaler's
 * onScaleUp event, so zooming is what first turns to a page.
 */
using System.Collections.Generic;
using System.Linq;
using DeskObjects;
using DeskObjects.Textbook;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Utils.Moduls;
using Xunit;

namespace Tests
{
    public class DeskObjectsTests : SceneTest
    {
        private RectTransform canvas;

        /// <summary>The main camera and an 800 x 600 canvas centred on the screen origin.</summary>
        public DeskObjectsTests()
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<RectTransform>();
            canvas.sizeDelta = new Vector2(800, 600);
        }

        /// <summary>An inactive desk object on the canvas that a double click on its button zooms.</summary>
        private ScalableDeskObject Scalable(string name)
        {
            var go = Inactive(name, canvas);
            go.AddComponent<RectTransform>();
            var scalable = Add<ScalableDeskObject>(go, "canvas", go.AddComponent<Canvas>(), "scale", go.AddComponent<VfxScaleModule>());
            // Clicks reach the object only through this button listener.
            EngineHost.AddPersistentListener(go.AddComponent<Button>().onClick, new UnityAction(scalable.ObjectFieldButtonPressed));
            return scalable;
        }

        private static T Child<T>(Transform parent) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        private static void Click(Component target) => Send<IPointerClickHandler>(target, h => h.OnPointerClick(Pointer()));

        [Fact]
        public void ADoubleClickZoomsADeskObjectAndZoomingAnotherShrinksTheFirst()
        {
            var a = Scalable("A");
            var b = Scalable("B");
            a.transform.localPosition = new Vector3(100, 50, 0);
            a.gameObject.SetActive(true);
            b.gameObject.SetActive(true);

            // Clicks 0.4 s apart do not count as a double click; the third click, straight after
            // the second, does.
            Click(a);
            Run(0.4f);
            Click(a);
            Assert.False(a.GetScaleStatus());
            Click(a);
            Run(0.4f);
            // Zoomed to 2.5 and moved to (650, 528), with its canvas overriding sorting.
            Assert.Equal((Vector3.one * 2.5f, new Vector3(650, 528, 0)), (a.transform.localScale, a.transform.localPosition));
            Assert.True(a.GetComponent<Canvas>().overrideSorting);
            Assert.Same(a, ScalableDeskObject.LastScalable);

            // Zooming b returns a to scale 1 at its original (100, 50), turns its sorting override
            // off and makes b the LastScalable.
            Click(b);
            Click(b);
            Run(0.4f);
            Assert.Equal((Vector3.one, new Vector3(100, 50, 0)), (a.transform.localScale, a.transform.localPosition));
            Assert.False(a.GetComponent<Canvas>().overrideSorting);
            Assert.Equal(Vector3.one * 2.5f, b.transform.localScale);
            Assert.Same(b, ScalableDeskObject.LastScalable);
        }

        [Fact]
        public void DraggingADeskObjectMovesItWithThePointerWithinTheCanvas()
        {
            var go = Inactive("Item", canvas);
            go.AddComponent<RectTransform>();
            var item = Add<DragableDeskObject>(go);
            go.SetActive(true);
            // One frame lets the object finish startup before dragging.
            Frames(1);

            void Drag(float x, float y) => EngineHost.MousePosition = new Vector3(x, y, 0);
            Drag(10, 10);
            Send<IBeginDragHandler>(item, h => h.OnBeginDrag(Pointer()));
            // Beginning a drag lifts the item to 1.2; ending it returns it to 1.
            Assert.Equal(Vector3.one * 1.2f, go.transform.localScale);
            Drag(60, 40);
            Send<IDragHandler>(item, h => h.OnDrag(Pointer()));
            // The item follows the pointer's movement: going from (10, 10) to (60, 40) moves it by
            // (50, 30).
            Assert.Equal(new Vector3(50, 30, 0), go.transform.localPosition);
            Drag(2000, -2000);
            Send<IDragHandler>(item, h => h.OnDrag(Pointer()));
            // A far pointer is clamped: x stops at 350 and y at -250, 50 inside the canvas
            // half-extents of 400 and 300.
            Assert.Equal(new Vector3(350, -250, 0), go.transform.localPosition);
            Send<IEndDragHandler>(item, h => h.OnEndDrag(Pointer()));
            Assert.Equal(Vector3.one, go.transform.localScale);

            // Once disabled, drags no longer move it.
            item.Enable(false);
            Drag(0, 0);
            Send<IDragHandler>(item, h => h.OnDrag(Pointer()));
            Assert.Equal(new Vector3(350, -250, 0), go.transform.localPosition);
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void TextbookTurnsItsPagesAndCountsThem(bool hasCoverPage, int first)
        {
            // The counter entry formats Current and Max, supplied by each counter as its own
            // format argument.
            LocalizationSettings.AddTable("Textbook", "en").AddEntry("counter", "{Current} / {Max}");
            var scaler = Scalable("Textbook");
            var container = Child<RectTransform>(scaler.transform);
            var pages = new Page[3];
            var labels = new TextMeshProUGUI[3];
            for (var i = 0; i < 3; i++)
            {
                pages[i] = Child<Page>(container);
                var counter = Child<TextbookPageCounter>(pages[i].transform);
                var stringEvent = Add<LocalizeStringEvent>(counter.gameObject, "m_StringReference", new LocalizedString("Textbook", "counter"), "m_FormatArguments", new List<Object> { counter });
                var label = labels[i] = counter.gameObject.AddComponent<TextMeshProUGUI>();
                // Copies each localized string into its label so the test can read it.
                EngineHost.AddPersistentListener(stringEvent.OnUpdateString, new UnityAction<string>(s => label.text = s));
                Set(counter, "stringEvent", stringEvent);
            }
            var book = Add<Textbook>(scaler.gameObject, "hasCoverPage", hasCoverPage, "pagesContainer", container, "scaler", scaler,
                "buttons", Child<RectTransform>(scaler.transform), "raycastTransform", Child<RectTransform>(scaler.transform));
            // The book opens when the scaler zooms up.
            EngineHost.AddPersistentListener(Get<UnityEvent>(scaler, "onScaleUp"), new UnityAction(book.OnOpen));
            var notLast = true;
            // onLastPage raises false on the last page and true elsewhere.
            Get<UnityEvent<bool>>(book, "onLastPage").AddListener(v => notLast = v);
            scaler.gameObject.SetActive(true);
            Frames(1);
            int[] Shown() => pages.Where(p => p.gameObject.activeSelf).Select(p => p.Index).ToArray();
            // Before zooming only the first page shows, counted 1 / 3.
            Assert.Equal(new[] { 0 }, Shown());
            Assert.Equal("1 / 3", labels[0].text);

            // Opening shows page 1 with a cover page and page 0 without.
            scaler.Scale();
            Assert.Equal(new[] { first }, Shown());
            // Turning stops at the ends instead of wrapping: three turns forward stop at index 2,
            // and three back stop at the opening page.
            book.NextPage();
            book.NextPage();
            book.NextPage();
            Assert.Equal(new[] { 2 }, Shown());
            Assert.False(notLast);
            book.PreviousPage();
            book.PreviousPage();
            book.PreviousPage();
            Assert.Equal(new[] { first }, Shown());
            Assert.True(notLast);
            book.LastPage();
            Assert.Equal(new[] { 2 }, Shown());
            book.FirstPage();
            Assert.Equal(new[] { first }, Shown());
            // The second page's counter reads 2 / 3.
            Assert.Equal("2 / 3", labels[1].text);
        }
    }
}
