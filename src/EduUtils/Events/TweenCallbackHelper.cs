// Passes the string of an animation event on as an event.
using UnityEngine;

namespace EduUtils.Events
{
    public class TweenCallbackHelper : MonoBehaviour
    {
        public delegate void TweenCallbackDelegate<T>(T value);

        public event TweenCallbackDelegate<string> TweenEventString;

        /// <summary>
        /// Called by an animation event with its string parameter.
        /// </summary>
        public void StringEvent(string value)
        {
            if (TweenEventString != null)
            {
                TweenEventString(value);
            }
        }
    }
}
