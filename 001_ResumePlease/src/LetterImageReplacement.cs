/*
 * Shows dragSprite on this object's Image while replace is true and defaultSprite otherwise,
 * reapplying the choice every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class LetterImageReplacement : MonoBehaviour
{
    public Sprite defaultSprite;
    public Sprite dragSprite;
    public bool replace;

    Image image;
    void Start()
    {
        image = GetComponent<Image>();
    }
    void Update()
    {
        if (replace)
            ImageReplacement();
        else ImageBack();
    }

    /// <summary>
    /// Update overrides this next frame unless replace is true.
    /// </summary>
    public void ImageReplacement()
    {
        image.sprite = dragSprite;
    }
    public void ImageBack()
    {
        image.sprite = defaultSprite;
    }
}
