/*
 * Base for components that animate when a GenericUIToggle changes value. GenericUIToggle calls
 * ToggleOn or ToggleOff on each one it finds, and subclasses use the shared delay and duration.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(ElementProperties))]
	public abstract class ToggleElementBase : MonoBehaviour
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
		
		[Header("Tween Settings")]
		
		[Tooltip("The delay before animation begins")]
		public float tweenDelay;
		
		[Tooltip("Tween duration")]
		public float tweenSeconds = 1f;
		internal abstract void ToggleOn();
		internal abstract void ToggleOff();
	}
}
