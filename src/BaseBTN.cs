using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger names must match parameters in the attached Animator controller.
/// </summary>
public class BaseBTN : MonoBehaviour
{

	[SerializeField]
	private Button _btn;

	[SerializeField]
	private Animator _Anim;

	System.Action method1;
	System.Action method2;

	WorldManager.WorldBtnMode mode;

	internal void MStart(System.Action act1, System.Action act2)
	{
		_btn.onClick.AddListener(ButtonClicked); 
	}

	void ButtonClicked()
	{
		_Anim.SetTrigger("Pressed");
	}

	internal void ShowButton()
	{
		_Anim.SetTrigger("Show");
	}

	internal void HideButton()
	{
		_Anim.SetTrigger("Hide");
	}


}
