/*
 * Exercises the coffee mug and its views against counter, maximum and debug variables made in the
 * constructor, so every test starts at four of four cups with debug mode off. Mug() builds the mug
 * after any view has been wired to those same variables, and the tests drive it with pointer
 * events and advance time with Run to check drinking, the rules that gate it, and the hover
 * highlight.
 */
using Coffee;
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Xunit;
using Mug = Coffee.Coffee;

namespace Tests
{
    public class CoffeeTests : SceneTest
    {
        /// <summary>
        /// Shared by every view a test wires, so one change to counter reaches the mug, label,
        /// total and scaler together.
        /// </summary>
        private readonly IntVar counter;
        private readonly IntVar max;
        private readonly BoolVar debug;

        public CoffeeTests()
        {
            counter = Asset<IntVar>("runtimeValue", 4);
            max = Asset<IntVar>("runtimeValue", 4);
            debug = Asset<BoolVar>();
            // Sets the settings' isDebugModeActive to debug, so the tests switch debug mode
            // through debug.Value.
            Asset<GameSettings>("isDebugModeActive", debug);
        }

        /// <summary>
        /// Builds the mug inactive so all its variables are wired before it activates; its day-end
        /// flag is a fresh variable no test raises.
        /// </summary>
        private Mug Mug()
        {
            var go = Inactive("Coffee");
            var mug = Add<Mug>(go, "mug", go.transform);
            Wire(mug, "coffeeCounter", counter);
            Wire(mug, "coffeeCounterMax", max);
            Wire(mug, "dayEndScreenDisplayed", Asset<BoolVar>());
            go.SetActive(true);
            return mug;
        }

        [Fact]
        public void DebugClickOnHoveredMugDrinksOneCupAndTheViewsFollow()
        {
            debug.Value = true;
            var total = Asset<IntVar>();
            var textGo = Inactive("Text");
            var text = textGo.AddComponent<TextMeshProUGUI>();
            var coffeeText = Add<CoffeeText>(textGo, "group", textGo.AddComponent<CanvasGroup>());
            Wire(coffeeText, "currentFillAmount", counter);
            Wire(coffeeText, "maxFillAmount", max);
            var totalCounter = Add<CoffeeTotalCounter>(textGo);
            Wire(totalCounter, "coffeeCounter", counter);
            Wire(totalCounter, "coffeeCounterTotal", total);
            textGo.SetActive(true);
            var surface = Inactive("Surface");
            surface.AddComponent<Image>();
            // With fillStatus falling linearly from 1 to 0 and a linear drinkSpeed, one cup of
            // four drunk reads the curve at 0.25, giving the 0.75 scale checked after 2.1 s.
            var scaler = Add<CoffeeSpriteScaler>(surface, "fillStatus", AnimationCurve.Linear(0, 1, 1, 0), "drinkSpeed", AnimationCurve.Linear(0, 0, 1, 1));
            Wire(scaler, "coffeeCounter", counter);
            Wire(scaler, "coffeeCounterMax", max);
            surface.SetActive(true);
            var mug = Mug();

            // Pointer enter marks the mug hovered, which the click needs before it drinks.
            Send<IPointerEnterHandler>(mug, h => h.OnPointerEnter(Pointer()));
            Send<IPointerClickHandler>(mug, h => h.OnPointerClick(Pointer()));

            // One click takes one cup: 4 becomes 3, the label reads 3/4 and the total counts the
            // single cup drunk.
            Assert.Equal(3, counter.Value);
            Assert.Equal("3/4", text.text);
            Assert.Equal(1, total.Value);
            Run(2.1f);
            Assert.Equal(0.75f, surface.transform.localScale.x, 2);
        }

        [Fact]
        public void LabelShowsTheCupsAsSoonAsItIsBound()
        {
            counter.Value = 3;
            max.Value = 3;
            var go = Inactive("Text");
            var text = go.AddComponent<TextMeshProUGUI>();
            var coffeeText = Add<CoffeeText>(go, "group", go.AddComponent<CanvasGroup>());
            Wire(coffeeText, "currentFillAmount", counter);
            Wire(coffeeText, "maxFillAmount", max);

            go.SetActive(true);

            Assert.Equal("3/3", text.text);
        }

        /// <summary>
        /// Each of the first three rows removes one condition (no debug, no hover, a started drag)
        /// and keeps all four cups; the last row clicks an empty mug and the count stays at zero
        /// instead of going negative.
        /// </summary>
        [Theory]
        [InlineData(false, true, false, 4, 4)]
        [InlineData(true, false, false, 4, 4)]
        [InlineData(true, true, true, 4, 4)]
        [InlineData(true, true, false, 0, 0)]
        public void ClickDrinksOnlyInDebugModeOnAHoveredUndraggedFullMug(bool debugMode, bool hover, bool drag, int cups, int left)
        {
            debug.Value = debugMode;
            counter.Value = cups;
            // Set before Mug() so the mug starts with this count.
            var mug = Mug();

            if (hover)
                Send<IPointerEnterHandler>(mug, h => h.OnPointerEnter(Pointer()));
            if (drag)
                Send<IBeginDragHandler>(mug, h => h.OnBeginDrag(Pointer()));
            Send<IPointerClickHandler>(mug, h => h.OnPointerClick(Pointer()));

            Assert.Equal(left, counter.Value);
        }

        [Fact]
        public void HighlightPlaysBackwardsToNormalSizeOnPointerExit()
        {
            var mug = Mug();
            // The punch tweens built in Awake play once at start and leave their own size.
            Run(0.5f);
            // Read after the punch tweens so later checks compare against the size they left
            // rather than against 1.
            var normal = mug.transform.localScale.x;

            Send<IPointerEnterHandler>(mug, h => h.OnPointerEnter(Pointer()));
            Run(0.3f);
            // Hovering grows the mug to 1.1 within 0.3 s.
            Assert.Equal(1.1f, mug.transform.localScale.x, 3);
            Send<IPointerExitHandler>(mug, h => h.OnPointerExit(Pointer()));
            Run(0.1f);
            // Partway through the exit the scale lies strictly between the rest size and 1.1, so
            // the highlight shrinks gradually instead of snapping back.
            Assert.InRange(mug.transform.localScale.x, normal + 0.001f, 1.099f);
            Run(0.2f);
            Assert.Equal(normal, mug.transform.localScale.x, 4);
        }
    }
}
