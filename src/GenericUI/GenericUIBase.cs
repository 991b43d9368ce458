/*
 * Shows and hides a panel by switching its object active, running the PanelElementBase components
 * on the same object and passing the same state on to the panels listed in activations. ShowPanel
 * records what was asked for, and IsVisuallyShowingPanel records whether the panel is actually
 * showing. An optional ControllerConditions component can veto a show, which leaves the request
 * stored but the panel hidden. Hiding hands TweenCompleteCallback to each element so the object
 * can return to defaultActiveState.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(ElementProperties))]
	public abstract class GenericUIBase:MonoBehaviour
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
		
		[Tooltip("Should the gamobject be active at the start?")]
		public bool defaultActiveState = true;
		private PanelElementBase [] PanelElements;
		
		public GenericUIBase [] activations;
		bool showPanel;
		
		/// <summary>
		/// Looks the component up only once; the flag caches a miss, so a panel without one returns
		/// null afterwards without searching again.
		/// </summary>
		protected ControllerConditions ControllerConditions
		{
			get
			{
				if (controllerConditions != null) {
					return controllerConditions;
				}
				if (!checkedHasControllerConditions) {
					checkedHasControllerConditions = true;
					try {
						controllerConditions = this.gameObject.GetComponent<ControllerConditions>();
						return controllerConditions;
					} catch {
						return null;
					}
				}
				return null;
			}
		}
		bool checkedHasControllerConditions;
		ControllerConditions controllerConditions;

		internal bool ShowPanel
		{
			get
			{
				return showPanel;
			}
			set
			{
				if (value) {
					if (this.ControllerConditions == null) {
						isVisuallyShowingPanel = true;
						// Activate runs only on a false-to-true change, so setting it repeatedly
						// doesn't restart the show tweens. showPanel is set first, so a linked panel
						// that links back finds this one shown.
						if (!showPanel) {
							showPanel = true;
							Activate ();
						}
					} else if (this.ControllerConditions.ShouldShowPanel) {
						isVisuallyShowingPanel = true;
						if (!showPanel) {
							showPanel = true;
							Activate ();
						}
					} else {
						isVisuallyShowingPanel = false;
						DeActivate ();
					}
				} else {
					isVisuallyShowingPanel = false;
					DeActivate ();
				}
				// The request is stored even when the conditions refused the show, so
				// IsVisuallyShowingPanel can later show the panel without another ShowPanel call.
				showPanel = value;
			}
		}

		bool isVisuallyShowingPanel;
		/// <summary>
		/// Acts only while a show is requested: true runs Activate again and false hides, while
		/// ShowPanel keeps its value.
		/// </summary>
		internal bool IsVisuallyShowingPanel 
		{
			get
			{
				return isVisuallyShowingPanel;
			}
			set
			{
				if (showPanel && value) {
					Activate ();
				}
				else if (!value && showPanel) {
					DeActivate ();
				}
				isVisuallyShowingPanel = value;
			}
		}
		
		private bool instantiated;
		protected virtual void Awake ()
		{
			if (!this.instantiated) {
				Initiate ();
			}
		}
		protected virtual void Initiate ()
		{
			PanelElements = this.gameObject.GetComponents<PanelElementBase> ();
			// A panel that was shown before Awake, by ShowPanel calling Activate, already has
			// ShowPanel true here and keeps its active state instead of being reset to
			// defaultActiveState.
			if (!ShowPanel) {
				ElProp.GO.SetActive (defaultActiveState);
			}
			for (int i = 0; i < PanelElements.Length; i++) {
				PanelElements [i].Initiate ();
			}

			instantiated = true;
		}

		protected virtual void Activate ()
		{
			if (!instantiated) {
				Initiate ();
			}
			ElProp.GO.SetActive (true);
			for (int i = 0; i < PanelElements.Length; i++) {
				PanelElements [i].Activate ();
			}
			for (int i = 0; i < activations.Length; i++) {
				activations [i].ShowPanel = true;
			}
		}

		protected virtual void DeActivate ()
		{
			if (!instantiated) {
				Initiate ();
			}
			if (!ShowPanel) {
				return;
			}
			for (int i = 0; i < PanelElements.Length; i++) {
				PanelElements [i].DeActivate (TweenCompleteCallback);
			}
			// Marked hidden while the linked panels hide, so one that links back stops at the check
			// above; then restored, for the setter or a visual-only hide to settle.
			bool shown = showPanel;
			showPanel = false;
			for (int i = 0; i < activations.Length; i++) {
				activations [i].ShowPanel = false;
			}
			showPanel = shown;
		}

		/// <summary>
		/// Handed to each element's DeActivate; when called it sets the object back to
		/// defaultActiveState, so with true the object stays active after hiding.
		/// </summary>
		private void TweenCompleteCallback ()
		{
			ElProp.GO.SetActive (defaultActiveState);
		}

	}
}
