using System.Collections.Generic;
using UnityEngine;

namespace Torvotor.Percussion.Utils
{
    /// <summary>
    /// A panel with a scrolling list (Canvas/Panel/List) whose rows go into List/Content; the panel's rects
    /// are sized to the screen.
    /// </summary>
    public abstract class PanelResizer : MonoBehaviour
    {
        protected abstract List<RectTransform> RTransforms { get; }

        protected Transform List { get; private set; }

        protected Transform Content { get; private set; }

        protected void Awake()
        {
            List = transform.Find("Canvas/Panel/List");
            Content = List.Find("Content");
        }

        protected void Start()
        {
            foreach (RectTransform rect in RTransforms)
            {
                rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            }
        }

        /// <summary>
        /// The content's size for count rows placed every two row heights.
        /// </summary>
        protected Vector2 CountContentSize(int count, float rowHeight)
        {
            return new Vector2(Content.GetComponent<RectTransform>().sizeDelta.x, count * rowHeight * 2);
        }
    }
}
