using UnityEngine;
using UnityEngine.UI;

public class PayButtonHandler : MonoBehaviour
{
    public Button button; // Assign the button in the Inspector
    public GameObject targetGameObject; // Assign the target GameObject in the Inspector
    public Sprite newImageForButton; // Assign the new sprite in the Inspector

    private void Start()
    {

    }

    // This function will be called when the button is clicked
    public void OnButtonClick()
    {
        Debug.Log("Button clicked!");

        // Disable the button
        if (button != null)
        {
            button.interactable = false;

            // Change the button's image
            if (button.image != null)
            {
                button.image.sprite = newImageForButton;
            }
        }

        // Activate the target GameObject
        if (targetGameObject != null)
        {
            targetGameObject.SetActive(true);
        }
    }
}
