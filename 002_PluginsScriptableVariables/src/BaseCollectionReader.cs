/*
 * Gives read-only indexed access to a scriptable collection variable, on top of the shared
 * collection property base.
 */
using System;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public abstract class BaseCollectionReader<T, TVar> : BaseCollectionVarProperty<T, TVar> where TVar : ScriptableCollectionVar<T>
    {
        public T this[int index] => variable[index];
    }
}
