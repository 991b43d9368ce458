/*
 * Base for components that react to the interaction states replayed by GenericInteractiveUI,
 * holding the shared tween timing and default easing.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(ElementProperties))]
	public abstract class InteractionElementBase : MonoBehaviour
	{
		protected ElementProperties elementProperties;
		
		protected ElementProperties ElProp
		{
			get
			{
				if (elementProperties != null) {
					return elementProperties;
				}
				elementProperties = this.gameObject.GetComponent<ElementProperties>();
				return elementProperties;
			}
		}
		
		[Header ("Tween Settings")]
		
		[Tooltip("The delay before animation begins")]
		public float tweenDelay;
		
		[Tooltip("Tween duration")]
		public float tweenSeconds = 1f;
		
		[Tooltip("The default tween scale easing")]
		public AnimationCurve curve_Default;
		
		/// <summary>
		/// Id of the latest tween, kept so that subclasses can cancel it before starting another
		/// and each element runs only one tween at a time.
		/// </summary>
		protected int tweenIndex;

		internal abstract void PlayTweenUIInteractionTween(UIInteractions uIInteractions);
	}
}
