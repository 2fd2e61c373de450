using UnityEngine;
using UnityEngine.UI;

public class MailButtonHandler : MonoBehaviour
{
    public Button button1; // Assign button1 in the Inspector
    public Button button2; // Assign button2 in the Inspector
    public Sprite newImageForButton; // Assign the new sprite in the Inspector

    // Called when any button is clicked
    public void OnButtonClick(Button clickedButton)
    {
        Debug.Log(clickedButton.name + " clicked!");

        if (clickedButton == button1)
        {
            // Handle button1 specific actions
            UpdateButtonState(button1, newImageForButton, true);
            UpdateButtonState(button2, null, false);
        }
        else if (clickedButton == button2)
        {
            // Handle button2 specific actions
            UpdateButtonState(button2, newImageForButton, true);
            UpdateButtonState(button1, null, false);
        }
    }

    // Helper method to update button state
    private void UpdateButtonState(Button button, Sprite newImage, bool changeImage)
    {
        if (button != null)
        {
            button.interactable = false;
            if (changeImage && button.image != null)
            {
                button.image.sprite = newImage;
            }
        }
    }

}
