/*
 * Ties a relay binding to a GameObject's life cycle through an AutobindingHelper. Depending on the
 * binding mode, the binding is enabled on Awake or OnEnable and disabled on OnDestroy or
 * OnDisable. The call mode decides whether the supplied callback also runs just after the binding
 * is enabled or just before it is disabled. EnableAutoBinding and DisableAutoBinding attach or
 * detach these hooks; they leave the binding's current state as it is.
 */
using System;
using Sigtrap.Relays;

namespace Plugins.ScriptableVariables
{
    public class ScriptableVarAutoBinding
    {
        /// <summary>
        /// Records whether the handlers are attached to lifeCycle. Repeated enable or disable calls
        /// therefore never add or remove them twice.
        /// </summary>
        private bool listenersActive;
        private readonly ScriptableVarUtils.AutoBindingMode bindingMode;
        private readonly ScriptableVarUtils.CallMode callMode;
        private readonly AutobindingHelper lifeCycle;
        private readonly Action callListener;

        public IRelayBinding Binding { get; }

        /// <summary>
        /// NEVER, ON_BIND and ON_DISABLE do not call on enable. ON_ENABLE and ON_BIND_AND_ON_ENABLE
        /// do.
        /// </summary>
        private bool CallListenerOnEnable =>
            callMode == ScriptableVarUtils.CallMode.ON_ENABLE || callMode == ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE;

        private bool CallListenerOnDisable => callMode == ScriptableVarUtils.CallMode.ON_DISABLE;

        public ScriptableVarAutoBinding(IRelayBinding binding, ScriptableVarUtils.AutoBindingMode bindingMode,
            ScriptableVarUtils.CallMode callMode, AutobindingHelper lifeCycle, Action callListener)
        {
            Binding = binding;
            this.bindingMode = bindingMode;
            this.callMode = callMode;
            this.lifeCycle = lifeCycle;
            this.callListener = callListener;

            AddListeners();

            // An object that is already inactive gets no OnDisable that would switch the binding
            // off, so it is disabled here directly. With ON_DISABLE, the callback runs at this
            // point too.
            if (bindingMode == ScriptableVarUtils.AutoBindingMode.ENABLE_DISABLE && !lifeCycle.gameObject.activeInHierarchy)
                DisableBinding();
        }

        public void EnableAutoBinding()
        {
            if (listenersActive)
                return;

            AddListeners();
        }

        public void DisableAutoBinding()
        {
            if (!listenersActive)
                return;

            RemoveListeners();
        }

        /// <summary>
        /// Enum values outside the two listed modes attach nothing, but listenersActive is still
        /// set.
        /// </summary>
        private void AddListeners()
        {
            switch (bindingMode)
            {
                case ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY:
                    lifeCycle.onAwake += EnableBinding;
                    lifeCycle.onDestroy += DisableBinding;
                    break;

                case ScriptableVarUtils.AutoBindingMode.ENABLE_DISABLE:
                    lifeCycle.onEnable += EnableBinding;
                    lifeCycle.onDisable += DisableBinding;
                    break;
            }

            listenersActive = true;
        }

        private void RemoveListeners()
        {
            switch (bindingMode)
            {
                case ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY:
                    lifeCycle.onAwake -= EnableBinding;
                    lifeCycle.onDestroy -= DisableBinding;
                    break;

                case ScriptableVarUtils.AutoBindingMode.ENABLE_DISABLE:
                    lifeCycle.onEnable -= EnableBinding;
                    lifeCycle.onDisable -= DisableBinding;
                    break;
            }

            listenersActive = false;
        }

        /// <summary>
        /// The binding is enabled before the callback runs, so the callback already sees the
        /// listener active.
        /// </summary>
        private void EnableBinding()
        {
            Binding.Enable(true);

            if (CallListenerOnEnable)
                callListener();
        }

        /// <summary>
        /// The callback runs while the binding is still enabled. The binding is turned off after
        /// it.
        /// </summary>
        private void DisableBinding()
        {
            if (CallListenerOnDisable)
                callListener();

            Binding.Enable(false);
        }
    }
}
