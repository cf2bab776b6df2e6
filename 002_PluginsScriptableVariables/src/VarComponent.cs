/*
 * Base for components tied to an owner variable. Value reads and writes the owner's Value, so
 * ownerVar must be set first.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class BaseVarComponent : ScriptableObject
    {
    }

    public abstract class VarComponent<T, TVar> : BaseVarComponent where TVar : ScriptableVar<T>
    {
        [SerializeField]
        protected TVar ownerVar;

        protected T Value
        {
            get => ownerVar.Value;
            set => ownerVar.Value = value;
        }
    }
}
