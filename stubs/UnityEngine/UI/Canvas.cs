// Stand-in for Unity's UnityEngine.Canvas and UnityEngine.CanvasGroup (the engine can't be had here).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public int sortingOrder { get; set; }

        [field: SerializeField] public bool overrideSorting { get; set; }

        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";

        /// <summary>
        /// No layout or rendering pass exists here, so there is nothing to bring up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;

        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}
