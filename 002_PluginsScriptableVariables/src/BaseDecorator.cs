/*
 * Abstract decorator assets; ValueChanged maps a new and an original value to a result.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class BaseDecorator : ScriptableObject
    {
    }

    public abstract class BaseDecorator<T> : BaseDecorator
    {
        public abstract T ValueChanged(T newValue, T originalValue);
    }
}
