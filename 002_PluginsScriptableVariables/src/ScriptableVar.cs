/*
 * An asset holding one value of type T. Its setter passes each new value through a list of
 * decorators, stores the result and dispatches it on a relay. Resetting is handed to the attached
 * component when that component implements IResetable.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Sigtrap.Relays;
using UnityEngine;
using System.Linq;

namespace Plugins.ScriptableVariables
{
    public abstract class ScriptableVar<T> : ScriptableBase
    {
        private readonly Relay<T> relay = new Relay<T>();

        [SerializeField]
        protected T runtimeValue;

        [SerializeField]
        private bool dispatchOnlyWhenValueChanged = true;

        [SerializeField]
        [UsedImplicitly]
        private BaseVarComponent varComponent;

        [SerializeField]
        private List<BaseDecorator> decorators = new List<BaseDecorator>();

        public IRelayLink<T> Relay => relay.link;

        public T Value
        {
            get => runtimeValue;

            set
            {
                // The equality check compares the incoming value before the decorators run. With
                // the flag set, assigning 5 over a stored 5 returns without dispatching.
                if (dispatchOnlyWhenValueChanged && EqualityComparer<T>.Default.Equals(runtimeValue, value))
                    return;

                value = ApplyDecorators(value, runtimeValue);
                runtimeValue = value;
                Dispatch();
            }
        }

        public bool Resetable => varComponent is IResetable;

        public IRelayBinding BindListener(System.Action<T> listener, bool callNow = false)
        {
            if (callNow)
                listener(Value);

            return relay.BindListener(listener, false);
        }

        public IRelayBinding BindListener(System.Action listener, bool callNow = false)
        {
            if (callNow)
                listener();

            return relay.BindListener(_ => listener(), false);
        }

        public void Dispatch()
            => relay.Dispatch(Value);

        /// <summary>
        /// When the attached component does not implement IResetable, nothing happens.
        /// </summary>
        public void ResetValue()
            => (varComponent as IResetable)?.ResetValue();

        /// <summary>
        /// Decorators run in list order. Each gets the previous decorator's output and the old
        /// stored value, so with two decorators a new 7 becomes d2(d1(7, old), old). Cast throws if
        /// an entry is not a BaseDecorator&lt;T&gt;.
        /// </summary>
        private T ApplyDecorators(T newValue, T oldValue)
            => decorators.Cast<BaseDecorator<T>>().Aggregate(newValue, (current, decorator) => decorator.ValueChanged(current, oldValue));
    }
}
