using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailIconHandler : MonoBehaviour
{
    public List<Button> buttons; // Assign all buttons in the Inspector
    private Button lastClickedButton; // Store the last clicked button

    private const float normalScale = 1.0f; // Normal scale of the button
    private const float enlargedScale = 1.1f; // Enlarged scale of the button

    public void MailIconHandlerSetup(List<Button> buttonList)
    {
        buttons = buttonList;
        foreach (Button button in buttons)
        {
            button.onClick.AddListener(() => OnButtonClick(button));
        }

        // Trigger the first button click event
        if (lastClickedButton == null)
        {
            buttons[0].onClick.Invoke();
        }
    }

    public void OnButtonClick(Button clickedButton)
    {
        // Reset the size of the last clicked button
        if (lastClickedButton != null && lastClickedButton != clickedButton)
        {
            ResetButtonSize(lastClickedButton);
        }

        // Enlarge the size of the clicked button
        EnlargeButtonSize(clickedButton);

        // Update the last clicked button
        lastClickedButton = clickedButton;
    }

    private void ResetButtonSize(Button button)
    {
        button.transform.localScale = Vector3.one * normalScale;
    }

    private void EnlargeButtonSize(Button button)
    {
        button.transform.localScale = Vector3.one * enlargedScale;
    }
}
