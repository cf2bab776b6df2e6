namespace Plugins.ScriptableVariables
{
    /// <summary>
    /// A var component that can put its owner variable back to its default value.
    /// </summary>
    public interface IResetable
    {
        void ResetValue();
    }
}
