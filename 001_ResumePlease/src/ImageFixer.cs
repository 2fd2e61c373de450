/*
 * Resizes the attached Image to its sprite's native size at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageFixer : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Image>().SetNativeSize();
    }
}
