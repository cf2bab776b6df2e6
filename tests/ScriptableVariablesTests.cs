/*
 * Checks the scriptable variable plugin: decorators, readers and writers, requirement and
 * conditional components, settings saved to settings.data, event binding modes, relay dispatch
 * order and name formatting. Most tests build assets and scene objects, wire them, change variable
 * values and then assert on recorded listener calls or read-back values. Components that compute a
 * value from other variables only follow them once a scene load binds them, so those tests
 * register and load an empty scene first. Restart replays the unload and reload of one settings
 * component by reflection, so saved values can be read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Coffee;
using Plugins.ScriptableVariables;
using Sigtrap.Relays;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;
using Xunit;
using static Plugins.ScriptableVariables.ScriptableVarUtils;
using Object = UnityEngine.Object;

namespace Tests
{
    public class ScriptableVariablesTests : SceneTest
    {
        /// <summary>A scene component holding a collection reader and writer, as the inspector wires them.</summary>
        private class CollectionHost : MonoBehaviour
        {
            [SerializeField] private IntCollectionReader reader;
            [SerializeField] private IntCollectionWriter writer;
        }

        /// <summary>The next start of the game: the setting's asset is unloaded, settings.data loaded again and the asset enabled again.</summary>
        private static void Restart(ScriptableObject setting, object otherDefault)
        {
            // OnDisable and OnEnable are public but called by reflection through the runtime type.
            // LoadData is private and static.
            setting.GetType().GetMethod("OnDisable").Invoke(setting, null);
            // A different default shows that any value read back comes from the file and not from
            // the asset.
            Set(setting, "defaultValue", otherDefault);
            typeof(SettingsHelper).GetMethod("LoadData", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            setting.GetType().GetMethod("OnEnable").Invoke(setting, null);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ClampDecorator_PinsTheValueAndRaisesBoundaryEventsOnEntryAndExit(bool floats)
        {
            var events = new[] { Asset<EventVar>(), Asset<EventVar>(), Asset<EventVar>() };
            var bounds = new object[] { "minValue", Asset<NumberIntComponent>("number", 0), "maxValue", Asset<NumberIntComponent>("number", 10),
                "onMaxValueReached", events[0], "onNoLongerAtMaxValue", events[1], "onMinValueReached", events[2] };
            // The same bounds, 0 to 10, go into either an int or a float decorator, so both cases
            // must give the same trace.
            BaseDecorator clamp = floats ? Asset<FloatClampDecorator>(bounds) : Asset<IntClampDecorator>(bounds);
            var health = floats ? null : Asset<IntVar>("runtimeValue", 5, "decorators", new List<BaseDecorator> { clamp });
            // Only one of health and speed is built, depending on the case; the loop uses only
            // that one.
            var speed = floats ? Asset<FloatVar>("runtimeValue", 5f, "decorators", new List<BaseDecorator> { clamp }) : null;
            var log = new List<string>();
            var names = new[] { "max", "left max", "min" };
            for (var i = 0; i < events.Length; i++)
            {
                var name = names[i];
                events[i].BindListener(() => log.Add(name));
            }

            var values = new List<int>();
            // Starting from 5: 12 clamps to 10 and raises max; 15 stays at 10 with no event; 7
            // raises left max; -3 clamps to 0 and raises min; 12 raises max; -3 raises left max
            // then min; 12 raises max again.
            foreach (var value in new[] { 12, 15, 7, -3, 12, -3, 12 })
            {
                if (floats)
                    speed.Value = value;
                else
                    health.Value = value;
                // Float results are truncated to int for the comparison, and all expected values
                // are whole.
                values.Add(floats ? (int)speed.Value : health.Value);
            }

            Assert.Equal(new[] { 10, 10, 7, 0, 10, 0, 10 }, values);
            Assert.Equal(new[] { "max", "left max", "min", "max", "left max", "min", "max" }, log);
        }

        [Fact]
        public void WriterWithLocalValue_AddsCupsToItsOwnTotalAndNotToTheVar()
        {
            var coffee = Asset<IntVar>("runtimeValue", 5);
            var total = Asset<IntVar>("runtimeValue", 100);
            var counter = Add<CoffeeTotalCounter>(Inactive("Mug"));
            Wire(counter, "coffeeCounter", coffee);
            Wire(counter, "coffeeCounterTotal", total);
            // With useLocalValue the writer works on its own value, starting at 10, instead of on
            // the var.
            var writer = Set(Get<IntWriter>(counter, "coffeeCounterTotal"), "useLocalValue", true, "localValue", 10);
            counter.gameObject.SetActive(true);
            var heard = new List<int>();
            writer.BindListener(heard.Add);
            total.BindListener(v => heard.Add(-v));

            // Changing the cup count makes the counter write through coffeeCounterTotal, which
            // here reaches only the writer's local value.
            coffee.Value = 3;

            Assert.Equal(12, writer.Value);
            Assert.Equal(100, total.Value);
            // Only the writer's listener hears anything. The var's negated listener never fires,
            // and the var stays at 100.
            Assert.Equal(new[] { 12 }, heard);
        }

        [Fact]
        public void CollectionReader_RaisesAddedAndRemovedEventsForTheWritersChanges()
        {
            var list = Asset<IntCollectionVar>();
            var host = Add<CollectionHost>(Inactive("Host"));
            Wire(host, "reader", list);
            Wire(host, "writer", list);
            var added = new List<int>();
            var removed = new List<int>();
            var events = new[] { new IntEvent(), new IntEvent() };
            events[0].AddListener(added.Add);
            events[1].AddListener(removed.Add);
            Set(Get<IntCollectionReader>(host, "reader"), "unityEvents", events,
                "unityEventData", new[] { new UnityEventData { useUnityEvent = true }, new UnityEventData { useUnityEvent = true } });
            host.gameObject.SetActive(true);
            var writer = Get<IntCollectionWriter>(host, "writer");

            writer.Add(4);
            writer.Add(5);
            Assert.True(writer.Remove(4));
            // Removing a value that is not in the list returns false and raises no removed event.
            Assert.False(writer.Remove(9));

            Assert.Equal(new[] { 4, 5 }, added);
            Assert.Equal(new[] { 4 }, removed);
            Assert.Equal(1, list.Count);
            Assert.Equal(5, list[0]);
        }

        [Fact]
        public void ConditionalBoolVar_FollowsItsCompareRequirementOnceBoundByASceneLoad()
        {
            var coffee = Asset<IntVar>("runtimeValue", 1);
            var requirement = Asset<CompareRequirementComponent>("numericComponentOne", Asset<VarIntComponent>("var", coffee),
                "compareOption", CompareOption.GREATER_EQUAL, "numericComponentTwo", Asset<NumberIntComponent>("number", 3));
            var awake = Asset<BoolVar>("runtimeValue", true);
            // The component is not kept. The asset alone links awake to the requirement that
            // coffee is at least 3.
            Asset<ConditionalBoolVarComponent>("ownerVar", awake, "requirement", requirement);
            EngineHost.RegisterScene("Desk", () => { });
            SceneManager.LoadScene("Desk");
            Frames();

            // awake started true, but the load evaluates the requirement: 1 is below 3, so false;
            // then 4 gives true and 2 gives false again.
            var values = new List<bool> { awake.Value };
            coffee.Value = 4;
            values.Add(awake.Value);
            coffee.Value = 2;
            values.Add(awake.Value);

            Assert.Equal(new[] { false, true, false }, values);
        }

        [Fact]
        public void CompareRequirement_TextShowsASourceThatIsNotSetYet()
        {
            var coffee = Asset<IntVar>();
            coffee.name = "Int_Coffee";
            var compare = Asset<CompareRequirementComponent>("numericComponentOne", Asset<VarIntComponent>("var", coffee), "compareOption", CompareOption.GREATER_EQUAL);
            var all = Asset<CollectionRequirementComponent>("requirements", new List<RequirementComponent> { compare });

            // The var's name loses its prefix, and the missing second operand prints as "Number
            // not set".
            Assert.Equal("Coffee " + CompareOptionToString(CompareOption.GREATER_EQUAL) + " Number not set", all.ToString());
        }

        [Fact]
        public void ConditionalFloatVar_DividesIntSourcesAndTakesTheFloatPathForAZeroDivisor()
        {
            var cups = Asset<IntVar>("runtimeValue", 2);
            var perCup = Asset<FloatVar>();
            Asset<ConditionalFloatVarComponent>("ownerVar", perCup, "numericComponentOne", Asset<NumberIntComponent>("number", 7),
                "arithmeticOperation", ArithmeticOperation.DIVIDE, "numericComponentTwo", Asset<VarIntComponent>("var", cups));
            EngineHost.RegisterScene("Desk", () => { });
            SceneManager.LoadScene("Desk");
            Frames();
            // Both sources are ints, so 7 / 2 is integer division and gives 3, not 3.5.
            Assert.Equal(3f, perCup.Value);

            cups.Value = 0;

            // With a zero divisor the division is done in floats, and 7 / 0 gives positive
            // infinity instead of an exception.
            Assert.Equal(float.PositiveInfinity, perCup.Value);
        }

        [Fact]
        public void SettingIntVar_WritesItsDefaultToSettingsDataAndReadsItBackInTheNextSession()
        {
            var volume = Asset<IntVar>();
            volume.name = "Int_Volume";
            // Creating the setting writes its default 7 to the var and to settings.data.
            var setting = Asset<SettingIntVarComponent>("ownerVar", volume, "defaultValue", 7, "resetOnSceneChange", false);
            Assert.Equal(7, volume.Value);

            // The file is JSON with a variables array. The entry's name is the var's name without
            // its prefix, and its value is a string.
            using (var json = JsonDocument.Parse(File.ReadAllText(Application.persistentDataPath + "/settings.data")))
            {
                var entry = json.RootElement.GetProperty("variables").EnumerateArray().Single(v => v.GetProperty("name").GetString() == "Volume");
                Assert.Equal("7", entry.GetProperty("value").GetString());
            }

            // The next start of the game loads new instances of the same assets.
            var nextVolume = Asset<IntVar>();
            nextVolume.name = "Int_Volume";
            setting = Asset<SettingIntVarComponent>("ownerVar", nextVolume, "defaultValue", 1, "resetOnSceneChange", false);
            // The new asset's default of 1 is ignored because the saved 7 wins.
            Assert.Equal(7, nextVolume.Value);

            nextVolume.Value = 3;
            // SetAsDefault is private; it stores the current value 3 as the saved setting.
            setting.GetType().GetMethod("SetAsDefault", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(setting, null);
            Restart(setting, 1);

            Assert.Equal(3, nextVolume.Value);
        }

        [Fact]
        public void UnityEventData_OnEnableOfAPanelTheSceneHoldsInactiveIsCalledWhenThePanelFirstOpens()
        {
            var score = Asset<IntVar>("runtimeValue", 7);
            var scene = Inactive("Scene");
            var listener = Add<IntListener>(Inactive("Panel", scene.transform));
            Wire(listener, "intReader", score);
            var heard = new List<int>();
            var changed = new IntEvent();
            changed.AddListener(heard.Add);
            Set(Get<IntReader>(listener, "intReader"), "unityEvents", new[] { changed }, "unityEventData",
                new[] { new UnityEventData { useUnityEvent = true, bindingMode = AutoBindingMode.ENABLE_DISABLE, callMode = CallMode.ON_ENABLE } });
            scene.SetActive(true);
            // The listener's own object is still inactive, so activating the scene calls nothing.
            Assert.Empty(heard);

            listener.gameObject.SetActive(true);

            Assert.Equal(new[] { 7 }, heard);
        }

        [Fact]
        public void UnityEventData_BindsTheReadersDecreasedAndIncreasedEventsUntilItsObjectIsDestroyed()
        {
            var coffee = Asset<IntVar>("runtimeValue", 4);
            var counter = Add<CoffeeTotalCounter>(Inactive("Mug"));
            Wire(counter, "coffeeCounter", coffee);
            Wire(counter, "coffeeCounterTotal", Asset<IntVar>());
            var heard = new List<string>();
            var events = new[] { new IntEvent(), new IntEvent(), new IntEvent() };
            events[0].AddListener(v => heard.Add("changed " + v));
            events[1].AddListener(v => heard.Add("decreased " + v));
            events[2].AddListener(v => heard.Add("increased " + v));
            Set(Get<IntReader>(counter, "coffeeCounter"), "unityEvents", events,
                "unityEventData", new[] { new UnityEventData(), new UnityEventData { useUnityEvent = true }, new UnityEventData { useUnityEvent = true } });
            counter.gameObject.SetActive(true);

            coffee.Value = 2;
            coffee.Value = 3;
            Object.Destroy(counter.gameObject);
            Frames();
            coffee.Value = 1;

            // 4 to 2 is heard as decreased and 2 to 3 as increased. After the destroy and a frame,
            // the change to 1 is not heard.
            Assert.Equal(new[] { "decreased 2", "increased 3" }, heard);
        }

        [Fact]
        public void Relay_DispatchesLastBoundFirstThenOnceListenersOnlyOnce()
        {
            var day = Asset<IntVar>();
            var log = new List<string>();
            foreach (var name in new[] { "a", "b", "c" })
                day.BindListener(_ => log.Add(name));
            day.Relay.AddOnce(_ => log.Add("once 1"));
            day.Relay.AddOnce(_ => log.Add("once 2"));

            day.Value = 1;
            day.Value = 2;

            // Each dispatch runs bound listeners newest first, then the once listeners, also
            // newest first, which are then dropped. The second dispatch runs only c, b, a.
            Assert.Equal(new[] { "c", "b", "a", "once 2", "once 1", "c", "b", "a" }, log);
        }

        [Fact]
        public void Relay_ListenersRemovedDuringADispatchAreSkippedAndTheRestStillRun()
        {
            var day = Asset<IntVar>();
            var log = new List<string>();
            // Declared before being assigned so the lambdas can refer to their own bindings.
            IRelayBinding a = null, b = null;
            a = day.BindListener(_ => log.Add("a"));
            b = day.BindListener(_ =>
            {
                log.Add("b");
                b.Enable(false);
            });
            day.BindListener(_ =>
            {
                log.Add("c");
                a.Enable(false);
            });
            Action<int> once1 = _ => log.Add("once 1");
            day.Relay.AddOnce(once1);
            day.Relay.AddOnce(_ =>
            {
                log.Add("once 2");
                day.Relay.RemoveListener(once1);
            });

            // First dispatch: c disables a, b disables itself, and a is skipped. once 2 runs
            // before once 1 and removes it, so once 1 never runs. The second dispatch is left with
            // c alone.
            day.Value = 1;
            day.Value = 2;

            Assert.Equal(new[] { "c", "b", "once 2", "c" }, log);
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void ScriptableVar_SettingTheSameValueDispatchesOnlyWithoutDispatchOnlyWhenValueChanged(bool onlyWhenChanged, int sameValueCalls)
        {
            var day = Asset<IntVar>("runtimeValue", 3, "dispatchOnlyWhenValueChanged", onlyWhenChanged);
            var calls = 0;
            day.BindListener(() => calls++);

            // With dispatchOnlyWhenValueChanged, an unchanged 3 is not dispatched; without it, it
            // is dispatched once. The real change to 4 dispatches in both modes.
            day.Value = 3;
            Assert.Equal(sameValueCalls, calls);
            day.Value = 4;
            Assert.Equal(sameValueCalls + 1, calls);
        }

        [Theory]
        [InlineData(CompareOption.GREATER, false, false, true)]
        [InlineData(CompareOption.GREATER_EQUAL, false, true, true)]
        [InlineData(CompareOption.EQUAL, false, true, false)]
        [InlineData(CompareOption.LESS_EQUAL, true, true, false)]
        [InlineData(CompareOption.LESS, true, false, false)]
        public void CompareRequirement_ComparesIntVarsAsIntsAndFloatVarsAsFloats(CompareOption option, bool below, bool equal, bool above)
        {
            var ints = Asset<IntVar>();
            var floats = Asset<FloatVar>();
            var three = Asset<NumberIntComponent>("number", 3);
            var intCompare = Asset<CompareRequirementComponent>("numericComponentOne", Asset<VarIntComponent>("var", ints),
                "compareOption", option, "numericComponentTwo", three);
            var floatCompare = Asset<CompareRequirementComponent>("numericComponentOne", Asset<VarFloatComponent>("var", floats),
                "compareOption", option, "numericComponentTwo", three);

            var results = new List<bool>();
            // Each pair sits below, at and above 3. The floats 2.6 and 3.4 only land below and
            // above when compared as floats; truncated to int, 3.4 would equal 3.
            foreach (var (i, f) in new[] { (2, 2.6f), (3, 3f), (4, 3.4f) })
            {
                ints.Value = i;
                floats.Value = f;
                results.Add(intCompare.RequirementMet);
                results.Add(floatCompare.RequirementMet);
            }

            Assert.Equal(new[] { below, below, equal, equal, above, above }, results);
        }

        [Theory]
        [InlineData("en-GB")]
        [InlineData("de-DE")]
        public void SettingVectorVars_ReadBackWhatTheyWroteUnderTheGameCulture(string cultureId)
        {
            // Both cultures must round-trip the fractional values, even though de-DE writes a
            // decimal comma and en-GB a point.
            Asset<GameSettings>("cultureId", cultureId);
            var position = Asset<Vector2Var>();
            var rotation = Asset<Vector3Var>();
            var setting2 = Asset<SettingVector2VarComponent>("ownerVar", position, "defaultValue", new Vector2(1.5f, -2.25f), "resetOnSceneChange", false);
            var setting3 = Asset<SettingVector3VarComponent>("ownerVar", rotation, "defaultValue", new Vector3(0.75f, 12f, -3.5f), "resetOnSceneChange", false);

            // The zero defaults on restart mean the asserted values can only come from the file.
            Restart(setting2, new Vector2());
            Restart(setting3, new Vector3());

            Assert.Equal(new Vector2(1.5f, -2.25f), position.Value);
            Assert.Equal(new Vector3(0.75f, 12f, -3.5f), rotation.Value);
        }

        [Theory]
        [InlineData("Int_Health", "Health")]
        [InlineData("Health", "Health")]
        [InlineData("Int_Day_Number", "Day_Number")]
        [InlineData(null, "Var not set")]
        public void GetVarName_DropsEverythingUpToTheFirstUnderscore(string assetName, string expected)
        {
            // A null name means no variable at all.
            var variable = assetName == null ? null : EngineHost.CreateAsset<IntVar>(assetName);

            // Only the part up to the first underscore is dropped, so "Int_Day_Number" keeps
            // "Day_Number". A name without an underscore stays whole, and a null variable reads
            // "Var not set".
            Assert.Equal(expected, GetVarName(variable));
        }
    }
}
