using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Accordion.
	/// Adds to together with ToggleGroup to a GameObject that has a VerticalLayoutGroup and ContentSizeFitter.
	/// </summary>
	[RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
#pragma warning disable 0618
    [RequireComponent(typeof(ToggleGroup))]
#pragma warning restore 0618
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
	    /// <summary>
		/// Transition mode for a button's graphic.
		/// </summary>
		public enum Transition { Instant, Tween }

		/// <summary>
		/// These fields are serialized so inspector values persist. The properties below expose the
		/// same fields to code.
		/// </summary>
		[SerializeField] private Transition m_Transition = Transition.Instant;
        [SerializeField] private float      m_TransitionDuration = 0.3f;

		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }

	}
}
