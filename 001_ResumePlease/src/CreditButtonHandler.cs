using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreditButtonHandler : MonoBehaviour
{
    public Button button1; // Assign button1 in the Inspector
    public Button button2; // Assign button2 in the Inspector
    public Sprite newImageForButton1; // Assign the new sprite for button1 in the Inspector
    public Sprite newImageForButton2; // Assign the new sprite for button2 in the Inspector
    public Image separateImage;       // Assign the Image in the Inspector
    public Sprite newImageForSeparateImage; // Assign the new sprite for the separate image
    public TMP_Text tmpText1; // Assign the first TMP Text component in the Inspector
    public TMP_Text tmpText2; // Assign the second TMP Text component in the Inspector

    private void Start()
    {
    }

    // This function disables both buttons and changes their images
    public void OnButtonClick()
    {

        // Disable button1 and change its image
        button1.interactable = false;
        button1.image.sprite = newImageForButton1;

        // Disable button2 and change its image
        button2.interactable = false;
        button2.image.sprite = newImageForButton2;

        // Change the separate image's sprite
        separateImage.sprite = newImageForSeparateImage;

        // Change the font color of the TMP text components
        tmpText1.color = Color.black;
        tmpText2.color = Color.black;
    }
}
