/*
 * Pairs a component with the setup action PropertySetupHelper runs for it, but only while that
 * component still exists.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public struct BindData
    {
        public readonly Component owner;
        public readonly Action setupMethod;

        public BindData(Component owner, Action setupMethod)
        {
            this.owner = owner;
            this.setupMethod = setupMethod;
        }
    }
}
