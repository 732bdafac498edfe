// Base of every game: reports the game's end to the host.
using UnityEngine;

namespace EduUtils.Interface
{
    public class MainGameScript : MonoBehaviour
    {
        /// <summary>
        /// Raised by every game's die, levels included; the int is 1 for won, 0 for lost.
        /// </summary>
        public static event System.Action<MainGameScript, int> GameEnded;

        public void die(int result)
        {
            Debug.Log(name + " ended with result " + result);
            if (GameEnded != null)
            {
                GameEnded(this, result);
            }
        }
    }
}
