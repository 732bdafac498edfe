/*
 * Reports initialization once: the first Update raises UGSInitComplete with true, the flag blocks
 * later calls, and Start does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class UGSInit : MonoBehaviour
{
    public event UnityAction<bool> UGSInitComplete;

    private bool dispatched = false;

    public async void Start()
    {
    }
    
    void Update()
    {
        if (!dispatched)
        {
            dispatched = true;
            UGSInitComplete?.Invoke(true);
        }
    }
}
