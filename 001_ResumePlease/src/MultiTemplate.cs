/*
 * Activates the Templates entry at the given index and deactivates all others, storing the index
 * in Current so GetActiveTemplate returns that object.
 */
using UnityEngine;
using UnityEngine.UI;
public class MultiTemplate : MonoBehaviour
{
    public int Current;
    public GameObject[] Templates;
    public GameObject SetActiveTemplate(int index)
    {
        for(int i=0; i<Templates.Length; i++)
        {
            Templates[i].SetActive(i==index);
        }
        Current = index;
        return Templates[Current];
    }

    public GameObject GetActiveTemplate()
    {
        return Templates[Current];
    }
}
