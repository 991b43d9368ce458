/*
 * When Start runs, hooks LinkClicked to the click event of the Button component on the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnWebLink : MonoBehaviour 
{

	[SerializeField]
	private string webLink;

    // Use this for initialization
    void Start () {
        var button = GetComponent<Button>();
        button.onClick.AddListener(LinkClicked);
    }
	
	private void LinkClicked()
	{

    }
}
