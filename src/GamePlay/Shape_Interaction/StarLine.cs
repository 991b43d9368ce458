using UnityEngine;

namespace GamePlay.Shape_Interaction
{
    public class StarLine : MonoBehaviour
    {
        public LineRenderer lineRenderer;
        public Animator lineAnim;

        bool showLine;

        /// <summary>
        /// The setter also drives the Animator's "show" bool, so the field and the animation stay
        /// in step.
        /// </summary>
        internal bool ShowLine
        {
            get => showLine;
            set
            {
                showLine = value;
                lineAnim.SetBool("show", value);
            }
        }

        internal void HideLine()
        {
            ShowLine = false;
            //ReturnObject
            Invoke("ReturnObject", 2);
        }

        /// <summary>
        /// Once the hide animation is over, the line goes back out of use.
        /// </summary>
        void ReturnObject()
        {
            gameObject.SetActive(false);
        }
    }
}
