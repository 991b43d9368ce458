/*
 * Interactive toggle that, besides the pointer tweens of its base, forwards each change of the
 * required Toggle to every ToggleElementBase on this object and its children by calling ToggleOn
 * or ToggleOff. Initiate attaches the value-changed listener, and IsInteractable is mirrored onto
 * the Toggle.
 */
namespace GenericUI
{
	using UnityEngine;
	using UnityEngine.UI;
	
	
	[RequireComponent(typeof(Toggle))]
	public class GenericUIToggle : GenericInteractiveUI
	{
		ToggleElementBase [] GenericToggleElement;

		bool isOn = false;

		/// <summary>
		/// Reads the Toggle component directly, so it gives the toggle's current value.
		/// </summary>
		internal bool IsOn
		{
			get
			{
				return Toggle.isOn;
			}
		}
		private Toggle tgl;
		
		internal Toggle Toggle
		{
			get
			{
				if (tgl != null) {
					return tgl;
				}
				tgl = this.gameObject.GetComponent<Toggle>();
				return tgl;
			}
		}
		ToggleControl toggleControl;
		
		internal ToggleControl ToggleControl
		{
			get
			{
				if (toggleControl != null) {
					return toggleControl;
				}
				toggleControl = this.gameObject.GetComponent<ToggleControl>();
				return toggleControl;
			}
		}
		internal override bool IsInteractable
		{
			get
			{
				return isInteractable;
			}
			set
			{
				Toggle.interactable = value;
				isInteractable = value;
			}
		}
		protected override void Initiate ()
		{
			base.Initiate ();
			GenericToggleElement = this.gameObject.GetComponentsInChildren<ToggleElementBase> ();
			Toggle.onValueChanged.AddListener(ToggleChanged);
		}
		internal void ToggleChanged (bool on)
		{
			// Guards a change that arrives before Awake, while GenericToggleElement is still
			// unset.
			if (!instantiated)
				Initiate ();
			if (on) {
				for (int i = 0; i < GenericToggleElement.Length; i++) {
					GenericToggleElement [i].ToggleOn ();
				}
			} else {
				for (int i = 0; i < GenericToggleElement.Length; i++) {
					GenericToggleElement [i].ToggleOff ();
				}
			}
		}
	}
}
