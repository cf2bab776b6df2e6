/*
 * Drives a notebook UI built in code through its public calls and UI events, and checks where
 * clues end up. BuildScene assembles one notebook with its three pages and tabs and the card and
 * block prefabs. Each test calls it first and then exposes clues through Expose, which files an
 * EvidenceData and returns the card the event system selects afterwards. The fields keep the
 * pieces the tests assert on, so every helper needs BuildScene to have run. Block, Count and
 * OpenPages read a card's block, a block's counter text and which pages are shown.
 */
using System.Linq;
using Evidence;
using Notebook;
using Plugins.ScriptableVariables;
using SO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Utils.Moduls;
using Xunit;

namespace Tests
{
    public class NotebookTests : SceneTest
    {
        private Notebook.Notebook book;
        private BoolVar bookOpened;
        private CategoryType field;
        private CategoryType lab;
        private NotebookPage[] pages;
        private NotebookPageNavigationButton[] tabs;
        private SubcategoryType sources;

        /// <summary>
        /// A notebook with the pages field, lab and trash in that order, a tab for each (hidden
        /// until its first clue), the card and subcategory prefabs and the drag cursor.
        /// </summary>
        private void BuildScene()
        {
            // The "sources" entry lets the subcategory's localized name resolve to "Sources",
            // which the first test reads from the block header.
            LocalizationSettings.AddTable("Notebook", "en").AddEntry("sources", "Sources");
            sources = Asset<SubcategoryType>("description", new LocalizedString("Notebook", "sources"));
            field = Asset<CategoryType>();
            lab = Asset<CategoryType>();
            var trash = Asset<CategoryType>();
            Spawn<EventSystem>();

            var card = EngineHost.CreatePrefab("Card");
            var icon = Child<EvidenceIcon>(card.transform);
            Set(icon, "icon", Child<Image>(icon.transform));
            Add<Evidence.Evidence>(card, "header", Child<TextMeshProUGUI>(card.transform), "background", Child<Image>(card.transform), "icon", icon,
                "deleteButton", Child<Button>(card.transform), "recycleButton", Child<Button>(card.transform));
            var block = EngineHost.CreatePrefab("Block");
            var counter = Child<TextMeshProUGUI>(block.transform);
            // The counter holds a format string, so a block with one card shows "(1)".
            counter.text = "({0})";
            Add<NotebookPageSubCategory>(block, "header", Child<TextMeshProUGUI>(block.transform), "counter", counter,
                "content", Child<RectTransform>(block.transform), "onFoldScale", block.AddComponent<VfxScaleModule>());

            // The root stays inactive until every reference is set, so the notebook's components
            // only wake once their fields are filled.
            var root = Inactive("Notebook");
            root.AddComponent<RectTransform>();
            var container = Child<RectTransform>(root.transform);
            // Pages and tabs follow the order field, lab, trash, and tests index them as 0, 1 and
            // 2.
            pages = new[] { field, lab, trash }.Select(c => Set(Child<NotebookPage>(container), "type", c)).ToArray();
            foreach (var page in pages)
                Set(page, "content", Child<RectTransform>(page.transform));
            tabs = new[] { field, lab, trash }.Select(c => Set(Child<NotebookPageNavigationButton>(root.transform), "category", c)).ToArray();
            foreach (var tab in tabs)
            {
                Set(tab, "canvas", Child<Canvas>(tab.transform), "content", Child<RectTransform>(tab.transform));
                // Tabs start hidden, and the first clue of a category shows its tab.
                tab.gameObject.SetActive(false);
            }
            book = Add<Notebook.Notebook>(root, "coverPage", Child<RectTransform>(root.transform), "evidencePrefab", card.GetComponent<Evidence.Evidence>(),
                "subCategoryPrefab", block.GetComponent<NotebookPageSubCategory>(), "trashCategory", trash, "pagesContainer", container, "pages", pages);
            bookOpened = Asset<BoolVar>();
            Wire(book, "changeCameraToOrtho", bookOpened);
            var cursor = Child<EvidenceSelectedCursor>(root.transform);
            cursor.gameObject.AddComponent<CanvasGroup>();
            Set(cursor, "textMesh", Child<TextMeshProUGUI>(cursor.transform), "background", Child<Image>(cursor.transform));
            root.SetActive(true);
        }

        /// <summary>
        /// The RectTransform is given at creation because these are UI objects. SetParent with
        /// false keeps the new object's local position, rotation and scale rather than its world
        /// ones.
        /// </summary>
        private static T Child<T>(Transform parent) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        private Evidence.Evidence Expose(CategoryType category, SubcategoryType subcategory = null)
        {
            // A null subcategory files under sources, so cards of one category share a block
            // unless another subcategory is given.
            book.AddExposedEvidence(Asset<EvidenceData>("category", category, "subcategory", subcategory ?? sources));
            Frames(1);
            // The frame lets the notebook move the selection to the newly filed card, which is
            // read back from the event system.
            return EventSystem.current.currentSelectedGameObject.GetComponent<Evidence.Evidence>();
        }

        private static NotebookPageSubCategory Block(Evidence.Evidence card) => card.CurrentSubCategory;

        private static string Count(NotebookPageSubCategory block) => Get<TextMeshProUGUI>(block, "counter").text;

        /// <summary>
        /// Holds activeSelf per page, in the order field, lab, trash.
        /// </summary>
        private bool[] OpenPages => pages.Select(p => p.gameObject.activeSelf).ToArray();

        [Fact]
        public void TheFirstClueOpensTheBookAndFilesItOnItsCategoryPageUnderItsSubcategoryWithTheCount()
        {
            BuildScene();
            var first = Expose(field);
            Assert.Same(pages[0], first.GetComponentInParent<NotebookPage>());
            var block = Block(first);
            Assert.Equal("Sources", Get<TextMeshProUGUI>(block, "header").text);
            Assert.Equal("(1)", Count(block));
            Assert.Equal(new[] { true, false, false }, OpenPages);
            Assert.Equal(new[] { true, false, false }, tabs.Select(t => t.gameObject.activeSelf).ToArray());
            // One second lets the opening run, after which the bool wired as changeCameraToOrtho
            // is true.
            Run(1f);
            Assert.True(bookOpened.Value);

            var second = Expose(field);
            Assert.Same(block, Block(second));
            Assert.Equal("(2)", Count(block));
            // A second subcategory in the same category gets its own block, so the field page then
            // holds two.
            var other = Expose(field, Asset<SubcategoryType>());
            Assert.NotSame(block, Block(other));
            Assert.Equal(2, pages[0].GetComponentsInChildren<NotebookPageSubCategory>().Length);

            // A lab clue keeps field open as well, because a page opens together with the pages
            // before it.
            Expose(lab);
            Assert.Equal(new[] { true, true, false }, OpenPages);
            Assert.True(tabs[1].gameObject.activeSelf);
        }

        [Fact]
        public void AClueFiledWhileTheBookIsScaledKeepsItsOwnScale()
        {
            BuildScene();
            book.transform.localScale = Vector3.one * 0.5f;

            book.AddExposedEvidence(Asset<EvidenceData>("category", field, "subcategory", sources));

            // Read with no frame in between: the card's local scale is one even though its page
            // sits under a book scaled to 0.5.
            Assert.Equal(Vector3.one, pages[0].GetComponentInChildren<Evidence.Evidence>().transform.localScale);
        }

        [Fact]
        public void DeleteMovesACardToTheTrashPageAndRecycleBringsItBack()
        {
            BuildScene();
            var card = Expose(field);
            // Two field cards, so the sources block counts 2 before the delete.
            var block = Block(Expose(field));

            card.SetDeleted(true);
            // includeInactive is needed because the trash page is not open and its objects are
            // inactive.
            Assert.Same(pages[2], card.GetComponentInParent<NotebookPage>(true));
            // Deleting moves the card into a trash block that counts 1 and drops the field block
            // from 2 to 1.
            Assert.Equal(("(1)", "(1)"), (Count(Block(card)), Count(block)));
            Assert.Equal(FontStyles.Strikethrough, Get<TextMeshProUGUI>(card, "header").fontStyle);
            Assert.False(Get<Button>(card, "deleteButton").gameObject.activeSelf);
            Assert.True(Get<Button>(card, "recycleButton").gameObject.activeSelf);
            var trashBlock = Block(card);

            // Recycling returns the card to the very block it left, which counts 2 again, and the
            // emptied trash block is hidden.
            card.SetDeleted(false);
            Assert.Same(block, Block(card));
            Assert.Equal("(2)", Count(block));
            Assert.False(trashBlock.gameObject.activeSelf);
            Assert.Equal(FontStyles.Normal, Get<TextMeshProUGUI>(card, "header").fontStyle);
        }

        [Fact]
        public void DroppingADraggedCardOnAnotherOfTheSameBlockTakesItsPlace()
        {
            BuildScene();
            var a = Expose(field);
            var b = Expose(field);
            var c = Expose(field);
            var stranger = Expose(lab);
            // All three field cards share the sources block, whose content transform holds them in
            // sibling order.
            var content = c.transform.parent;

            // A full drag: begin on the dragged card, hover the target if there is one, then end
            // the drag on the dragged card.
            void Drag(Evidence.Evidence dragged, Evidence.Evidence target)
            {
                Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(Pointer()));
                if (target != null)
                    Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(Pointer()));
                Send<IEndDragHandler>(dragged, h => h.OnEndDrag(Pointer()));
            }

            // Dropping c on a puts c in a's place and pushes a and b down, giving c, a, b.
            Drag(c, a);
            Assert.Equal(new[] { c, a, b }, content.Cast<Transform>().Select(t => t.GetComponent<Evidence.Evidence>()).ToArray());
            // Dropping on a card of another block, or on nothing, leaves the order as it was.
            Drag(b, stranger);
            Drag(a, null);
            Assert.Equal(new[] { c, a, b }, content.Cast<Transform>().Select(t => t.GetComponent<Evidence.Evidence>()).ToArray());
        }

        [Fact]
        public void ATabOpensItsPageAndThePagesBeforeIt()
        {
            BuildScene();
            // Tabs are shown by hand because no clue has been filed to reveal them.
            foreach (var tab in tabs)
                tab.gameObject.SetActive(true);

            // Selecting the trash tab opens all three pages; selecting lab afterwards closes trash
            // but keeps field open.
            tabs[2].Select();
            Assert.Equal(new[] { true, true, true }, OpenPages);
            tabs[1].Select();
            Assert.Equal(new[] { true, true, false }, OpenPages);
            // After 0.2 s the selected tab sits at sorting order 9 with its content 10 to the
            // left, while the deselected trash tab is back at 0 and 0.
            Run(0.2f);
            Assert.Equal((9, -10f), (Get<Canvas>(tabs[1], "canvas").sortingOrder, Get<RectTransform>(tabs[1], "content").anchoredPosition.x));
            Assert.Equal((0, 0f), (Get<Canvas>(tabs[2], "canvas").sortingOrder, Get<RectTransform>(tabs[2], "content").anchoredPosition.x));
        }
    }
}
