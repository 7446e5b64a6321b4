// Stand-in for Unity's Canvas, CanvasGroup (UnityEngine) and the UI layout pieces the game names (UnityEngine.UI).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Empty here; Unity's Canvas has members such as renderMode and sortingOrder.
    /// </summary>
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class ToggleGroup : UIBehaviour
    {
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
    }

    public class ContentSizeFitter : UIBehaviour
    {
    }
}
