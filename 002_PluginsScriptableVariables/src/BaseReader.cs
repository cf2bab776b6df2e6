/*
 * Exposes the current value of a scriptable variable as a read-only property.
 */
using System;
using JetBrains.Annotations;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public abstract class BaseReader<T, TVar> : BaseVarProperty<T, TVar> where TVar : ScriptableVar<T>
    {
        public T Value => variable.Value;
    }
}
