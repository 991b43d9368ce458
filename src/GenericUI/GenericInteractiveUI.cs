/*
 * Turns pointer events on a UI control into tweens on its interaction elements and into hover and
 * click events. Pointer down and enter push entries onto a list of active interactions, and up and
 * exit take them off. After each change the newest entry is replayed on every
 * InteractionElementBase found by Initiate, so releasing the pointer while still hovering returns
 * to the hover look. Clicks play directly and leave the list alone. SetFadedShow and SetHidden
 * drive a CanvasGroup and pass the interactable flag to the subclass through the abstract
 * IsInteractable.
 */
namespace GenericUI
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	
	public abstract class GenericInteractiveUI : DefaultUIProperties, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{
		public delegate void OnInteraction (GenericInteractiveUI _uiContainer);
		
		internal event OnInteraction onInteractiveUIClicked;
		internal event OnInteraction onInteractiveUIHover;
		/// <summary>
		/// Filled once by Initiate from this object and its children, and every pointer handler
		/// loops over it, so Initiate must run before the first pointer event.
		/// </summary>
		protected InteractionElementBase [] GenericButtonElements;
		protected CanvasGroup cg;
		protected bool isInteractable = true;
		
		protected CanvasGroup CG
		{
			get
			{
				if (cg != null) {
					return cg;
				}
				cg = this.gameObject.GetComponent<CanvasGroup>();
				if (cg == null) {
					cg = GO.AddComponent<CanvasGroup>();
				}
				return cg;
			}
		}
		protected bool instantiated;
		protected virtual void Awake ()
		{
			if (!this.instantiated) {
				Initiate ();
			}
		}
		protected virtual void Initiate ()
		{
			this.GenericButtonElements = this.GetComponentsInChildren<InteractionElementBase> ();
			instantiated = true;
		}
		public void OnPointerDown (PointerEventData eventData)
		{
			if (isInteractable) {
				uIInteractions.Add (UIInteractions.OnPointerDown);
				PlayTweenUIInteractionTween (uIInteractions [uIInteractions.Count - 1]);
			}
		}
		/// <summary>
		/// Stack of the interactions in effect, newest last. Default is seeded at index 0 and no
		/// handler removes it, so Count - 1 is always a valid index. Example: enter then down gives
		/// Default, OnPointerEnter, OnPointerDown; releasing removes OnPointerDown and replays
		/// OnPointerEnter.
		/// </summary>
		List <UIInteractions> uIInteractions = new List<UIInteractions>(1){UIInteractions.Default};
		public void OnPointerUp (PointerEventData eventData)
		{
			if (isInteractable) {
				uIInteractions.Remove (UIInteractions.OnPointerDown);
				PlayTweenUIInteractionTween (uIInteractions [uIInteractions.Count - 1]);
			}
		}
		public void OnPointerEnter (PointerEventData eventData)
		{
			if (isInteractable) {
				OnHoverOn ();
			}
		}
		/// <summary>
		/// Pushes the hover state and raises the hover event without checking isInteractable; only
		/// the tween itself is skipped while the control is not interactable.
		/// </summary>
		internal void OnHoverOn ()
		{
			uIInteractions.Add (UIInteractions.OnPointerEnter);
			PlayTweenUIInteractionTween (uIInteractions [uIInteractions.Count - 1]);
			onInteractiveUIHover?.Invoke (this);
		}
		public void OnPointerExit (PointerEventData eventData)
		{
			if (isInteractable) {
				OnHoverOff ();
			}
		}
		/// <summary>
		/// With removeAll, every stacked OnPointerEnter entry is cleared at once; otherwise only
		/// one is removed, so two enters need two exits.
		/// </summary>
		internal void OnHoverOff (bool removeAll = false)
		{
			if (removeAll) {
				uIInteractions.RemoveAll (r => r == UIInteractions.OnPointerEnter);
			} else {
				uIInteractions.Remove (UIInteractions.OnPointerEnter);
			}
			PlayTweenUIInteractionTween (uIInteractions [uIInteractions.Count - 1]);
		}
		void PlayTweenUIInteractionTween (UIInteractions uIInteractions)
		{
			if (isInteractable) {
				for (int i = 0; i < this.GenericButtonElements.Length; i++) {
					this.GenericButtonElements [i].PlayTweenUIInteractionTween (uIInteractions);
				}
			}
		}
		public void OnPointerClick (PointerEventData eventData)
		{
			if (isInteractable) {
				for (int i = 0; i < GenericButtonElements.Length; i++) {
					GenericButtonElements[i].PlayTweenUIInteractionTween (UIInteractions.Click);
				}
				onInteractiveUIClicked?.Invoke (this);
			}
		}
		internal void SetFadedShow (bool active)
		{
			if (active) {
				CG.alpha = 1;
				CG.blocksRaycasts = true;
				CG.interactable = true;
			} else {
				CG.alpha = 0.4f;
				CG.blocksRaycasts = false;
				CG.interactable = false;
			}
			IsInteractable = active;
		}
		internal abstract bool IsInteractable { get; set; }
		
		internal void SetHidden (bool hidden)
		{
			this.GO.SetActive (!hidden);
			
			CG.blocksRaycasts = !hidden;
			CG.interactable = !hidden;
			IsInteractable = !hidden;
		}
	}
}
