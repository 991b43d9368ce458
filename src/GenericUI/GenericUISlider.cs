/*
 * Interactive slider that mirrors its interactable flag onto the required Slider, so SetFadedShow
 * and SetHidden also lock or unlock the slider itself.
 */
namespace GenericUI
{
	using UnityEngine;
	using UnityEngine.UI;
	
	
	[RequireComponent(typeof(Slider))]
	public class GenericUISlider : GenericInteractiveUI
	{
		private Slider slider;
		
		internal Slider Slider
		{
			get
			{
				if (slider != null) {
					return slider;
				}
				slider = this.gameObject.GetComponent<Slider>();
				return slider;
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
				Slider.interactable = value;
				isInteractable = value;
			}
		}
		protected override void Initiate ()
		{
			base.Initiate ();
		}
	}
}
