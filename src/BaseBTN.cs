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
		method1 = act1;
		method2 = act2;
		_btn.onClick.AddListener(ButtonClicked); 
	}

	/// <summary>
	/// As on the world back button, the mode picks the callback: the first in World mode, the second
	/// in Level mode.
	/// </summary>
	void ButtonClicked()
	{
		_Anim.SetTrigger("Pressed");
		if (mode == WorldManager.WorldBtnMode.World)
			method1();
		else if (mode == WorldManager.WorldBtnMode.Level)
			method2();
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
