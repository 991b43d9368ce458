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

	System.Action worldModeAction;
	System.Action levelModeAction;

	WorldManager.WorldBtnMode mode;

	internal void MStart(System.Action worldAction, System.Action levelAction)
	{
		worldModeAction = worldAction;
		levelModeAction = levelAction;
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
			worldModeAction();
		else if (mode == WorldManager.WorldBtnMode.Level)
			levelModeAction();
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
