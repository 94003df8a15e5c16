// Stand-ins for UnityEngine.UI's Text, Slider and InputField, and UnityEngine.Events.UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Slider : MonoBehaviour
    {
        float sliderValue;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>
        /// Kept between 0 and 1; a change calls the listeners, as in Unity.
        /// </summary>
        public float value
        {
            get { return sliderValue; }
            set
            {
                // The range is fixed at 0 to 1 here, while Unity clamps to the slider's minValue
                // and maxValue.
                float clamped = Mathf.Clamp01(value);
                if (clamped != sliderValue)
                {
                    sliderValue = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}
