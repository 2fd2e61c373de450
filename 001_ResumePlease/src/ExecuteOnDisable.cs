/*
 * Raises the inspector-assigned UnityEvent whenever this component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ExecuteOnDisable: MonoBehaviour
{
    public UnityEvent ExeOnDisable;
    private void OnDisable()
    {
        ExeOnDisable?.Invoke();
    }
}
