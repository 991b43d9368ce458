/*
 * Shows and hides one on-screen error panel through a static instance. The first component to run
 * Start becomes that instance. ShowErrorMessage writes the text, sets the options icon to Close
 * and opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorMessageInstance : MonoBehaviour {

    [SerializeField]
    internal GenericUI.GenericUIPanel UIPanel;

    public Text textBox;
    static ErrorMessageInstance instance;

    [SerializeField]
    private OptionsButton OptionsButton;

    private void Start() {
        if (instance == null) {
            instance = this;
        }
    }

    internal static void ShowErrorMessage(string error) {
        // Calls made before any Start has run are dropped without showing anything.
        if (instance == null) return;
        instance.OptionsButton.ShowIcon(OptionsButton.IconState.Close);
        instance.textBox.text = error;
        instance.UIPanel.ShowPanel = true;
    }

    public void HideErrorMessage() {
        instance.UIPanel.ShowPanel = false;
    }
}
