// Stand-in for Unity's UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, Text) and UnityEngine.CanvasRenderer.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public Color GetColor() { return m_Color; }
        public void SetColor(Color color) { m_Color = color; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;
        public static Material defaultGraphicMaterial
        {
            get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); }
        }

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] protected Material m_Material;
        [System.NonSerialized] private Coroutine m_ColorTween;

        /// <summary>
        /// This setter only stores the colour. Unity's setter also marks the vertices dirty so the
        /// graphic redraws, and this stub draws nothing.
        /// </summary>
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        // Tweens the renderer's colour (not `color`) over duration; an inactive object takes it at once.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CanvasRenderer renderer = canvasRenderer;
            Color start = renderer.GetColor();
            if (m_ColorTween != null)
                StopCoroutine(m_ColorTween);
            m_ColorTween = null;
            if (start.Equals(targetColor))
                return;
            if (!useAlpha)
                targetColor.a = start.a;
            if (!gameObject.activeInHierarchy || duration <= 0f)
            {
                renderer.SetColor(targetColor);
                return;
            }
            m_ColorTween = StartCoroutine(ColorTween(renderer, start, targetColor, duration, ignoreTimeScale));
        }

        private IEnumerator ColorTween(CanvasRenderer renderer, Color start, Color target, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                renderer.SetColor(Color.Lerp(start, target, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            renderer.SetColor(target);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public Texture mainTexture
        {
            // With no sprite, Unity first returns the material's main texture if it has one. This
            // stub goes straight to the white texture.
            get { return sprite != null ? sprite.texture : Texture2D.whiteTexture; }
        }
    }

    public class Text : MaskableGraphic
    {
        private static Font s_DefaultFont;

        [SerializeField] private Font m_Font;
        [SerializeField] private string m_Text = string.Empty;

        // A new Text gets Unity's built-in Arial, as the editor gives it.
        public Font font
        {
            get { return m_Font ?? (m_Font = s_DefaultFont ?? (s_DefaultFont = new Font("Arial"))); }
            set { m_Font = value; }
        }

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
