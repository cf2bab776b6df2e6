/*
 * Variable component whose value is the result of an arithmetic operation on two numeric sources.
 * Binding subscribes it to both sources, and each change recomputes the result and passes it to
 * one of the two SetValue overloads that subclasses implement. Integer arithmetic is used only
 * when both sources prefer ints; otherwise the float values are combined. Destroying it also
 * destroys both sources.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class ConditionalNumberVarComponent<T, TVar> : ConditionalVarComponent<T, TVar>
        where TVar : ScriptableVar<T>
    {
        [SerializeField]
        protected NumericComponent numericComponentOne;

        [SerializeField]
        private ScriptableVarUtils.ArithmeticOperation arithmeticOperation;

        [SerializeField]
        protected NumericComponent numericComponentTwo;

        /// <summary>
        /// Keeps subscriptions single, since a bind can be requested more than once.
        /// </summary>
        private bool subscribed;

        /// <summary>
        /// Binding needs both sources set and both reporting an assigned value, so Subscribe and
        /// CalculateRuntimeValue can read them without null checks.
        /// </summary>
        protected override bool CanBind => HasNumerics;

        private bool HasNumericOne => numericComponentOne != null && numericComponentOne.ValueAssigned;

        private bool HasNumericTwo => numericComponentTwo != null && numericComponentTwo.ValueAssigned;

        private bool HasNumerics => HasNumericOne &&
                                    HasNumericTwo;

        /// <summary>
        /// Mixing an int source with a float source gives float arithmetic. For example, 7 added to
        /// 2.5 gives 9.5.
        /// </summary>
        private bool UseIntValues => HasNumerics && numericComponentOne.UseIntValue &&
                                     numericComponentTwo.UseIntValue;

        protected override void CalculateRuntimeValue()
        {
            // An operation not listed here leaves the variable unchanged.
            switch (arithmeticOperation)
            {
                case ScriptableVarUtils.ArithmeticOperation.ADD:
                    // Int results stay ints, e.g. 2 + 3 passes 5 to SetValue(int).
                    if (UseIntValues)
                        SetValue(numericComponentOne.IntValue + numericComponentTwo.IntValue);
                    else
                        SetValue(numericComponentOne.FloatValue + numericComponentTwo.FloatValue);

                    break;
                case ScriptableVarUtils.ArithmeticOperation.SUBTRACT:
                    if (UseIntValues)
                        SetValue(numericComponentOne.IntValue - numericComponentTwo.IntValue);
                    else
                        SetValue(numericComponentOne.FloatValue - numericComponentTwo.FloatValue);
                    break;
                case ScriptableVarUtils.ArithmeticOperation.MULTIPLY:
                    if (UseIntValues)
                        SetValue(numericComponentOne.IntValue * numericComponentTwo.IntValue);
                    else
                        SetValue(numericComponentOne.FloatValue * numericComponentTwo.FloatValue);
                    break;
                case ScriptableVarUtils.ArithmeticOperation.DIVIDE:
                    // Int path: 7 / 2 gives 3, and 7 % 2 gives 1.
                    // Int division or modulo by zero would throw, so a zero divisor takes the float
                    // path, which gives infinity or NaN instead.
                    if (UseIntValues && numericComponentTwo.IntValue != 0)
                        SetValue(numericComponentOne.IntValue / numericComponentTwo.IntValue);
                    else
                        SetValue(numericComponentOne.FloatValue / numericComponentTwo.FloatValue);
                    break;
                case ScriptableVarUtils.ArithmeticOperation.MODULO:
                    // Modulo keeps the dividend's sign on both paths: -7.5 % 2 gives -1.5, and -7
                    // % 2 gives -1.
                    if (UseIntValues && numericComponentTwo.IntValue != 0)
                        SetValue(numericComponentOne.IntValue % numericComponentTwo.IntValue);
                    else
                        SetValue(numericComponentOne.FloatValue % numericComponentTwo.FloatValue);
                    break;
            }
        }

        /// <summary>
        /// Subclasses decide how an int or float result is stored in the owner variable's type.
        /// </summary>
        protected abstract void SetValue(int value);

        protected abstract void SetValue(float value);

        protected override void Subscribe()
        {
            if (subscribed)
                return;
            // Both sources call CalculateRuntimeValue directly, so a change in either recomputes
            // from the current values of both.
            numericComponentOne.OnValueChanged += CalculateRuntimeValue;
            numericComponentTwo.OnValueChanged += CalculateRuntimeValue;
            subscribed = true;
        }

        protected override void Unsubscribe()
        {
            if (!subscribed)
                return;
            numericComponentOne.OnValueChanged -= CalculateRuntimeValue;
            numericComponentTwo.OnValueChanged -= CalculateRuntimeValue;
            subscribed = false;
        }

        private void OnDestroy()
        {
            // Sources are destroyed even when they are assets.
            if (numericComponentOne != null)
                DestroyImmediate(numericComponentOne, true);

            if (numericComponentTwo != null)
                DestroyImmediate(numericComponentTwo, true);
        }
    }
}
