// The lives left, shown as this object's children (one icon a life).
using UnityEngine;

public class LifeHUD : MonoBehaviour
{
    /// <summary>
    /// Hides the last life icon still shown and returns the number of icons left shown.
    /// </summary>
    public int decreaseLifes()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject icon = transform.GetChild(i).gameObject;
            if (icon.activeSelf)
            {
                icon.SetActive(false);
                break;
            }
        }
        int left = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                left++;
            }
        }
        return left;
    }
}
