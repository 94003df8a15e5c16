// Stand-in for the TouchScript input library: the gestures the game listens to. There is no touch screen
// here; the host raises them.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class Gesture : MonoBehaviour
    {
    }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;

        public void Tap()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }
    }

    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;

        public void Press()
        {
            Pressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class LongPressGesture : Gesture
    {
        public event EventHandler<EventArgs> LongPressed;

        public void LongPress()
        {
            LongPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;

        public void Release()
        {
            Released?.Invoke(this, EventArgs.Empty);
        }
    }
}
