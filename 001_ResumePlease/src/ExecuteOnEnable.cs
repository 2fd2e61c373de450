/*
 * Invokes a UnityEvent each time the component is enabled. It fires at once when Delay is zero and
 * otherwise after Delay seconds through a coroutine. Disabling cancels a pending call.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ExecuteOnEnable: MonoBehaviour
{
    public UnityEvent ExeOnEnable;
    public float Delay;

    private void OnEnable()
    {
        if(Delay == 0f)
        {
            ExeOnEnable?.Invoke();
            return;
        }
        StartCoroutine(Execute());

    }
    
    IEnumerator Execute()
    {
        yield return new WaitForSeconds(Delay);
        ExeOnEnable?.Invoke();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
}
