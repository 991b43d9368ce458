/*
 * On Start, adds ShowPage as a click listener of the Button on its GameObject. ShowPage logs a
 * message, then passes webUrl to the OpenURL method that matches the type field, and that method
 * opens the page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SocialButton : MonoBehaviour, IPointerDownHandler
{

    [SerializeField]
    private OpenURL openURL;

    private Button btn;

    public ButtonType type;
    public string webUrl;

    public enum ButtonType
    {
        Facebook,
        Twitter,
        Instagram
    }

    private void Start()
    {
        btn = this.gameObject.GetComponent<Button>();

        btn.onClick.AddListener(ShowPage);

    }

    /// <summary>
    /// The EventSystem calls this on press through IPointerDownHandler; it does nothing, so the
    /// page opens only on the Button's click.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void ShowPage()
    {
        Debug.Log("show page");

        switch (type)
        {
            case ButtonType.Facebook:
                openURL.ShowFacebookPage(webUrl);
                break;
            case ButtonType.Twitter:
                openURL.ShowTwitterPage(webUrl);
                break;
            case ButtonType.Instagram:
                openURL.ShowInstagramPage(webUrl);
                break;
            default:
                break;
        }

    }

}
