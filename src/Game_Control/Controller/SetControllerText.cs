/*
 * Shows the current controller's name for one input in a Text field and rewrites it whenever
 * ControllerIcons raises its update event.
 */
using Game_Control.Controller;
using UnityEngine;
using UI = UnityEngine.UI;

namespace Game_Control.Controller
{
    public class SetControllerText : MonoBehaviour
    {
        [SerializeField] ControllerIcons.ControllerInputType ControllerInputType;

        [SerializeField] UI.Text controllerTxt;

        private void Start()
        {
            // OnEnable here does not refresh, so after re-enabling the old text stays until the
            // next event.
            OnCIconsUpdate();
        }

        void OnEnable()
        {
            ControllerIcons.onCIconsUpdate += OnCIconsUpdate;
        }

        private void OnDisable()
        {
            ControllerIcons.onCIconsUpdate -= OnCIconsUpdate;
        }

        void OnCIconsUpdate()
        {
            controllerTxt.text = ControllerIcons.GetCurrentController(ControllerInputType).name;
        }
    }
}
