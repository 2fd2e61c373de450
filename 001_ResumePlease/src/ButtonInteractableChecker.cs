using UnityEngine;
using UnityEngine.UI;

public class ButtonInteractableChecker : MonoBehaviour
{
    // The GameObject to always check for interactable buttons
    public GameObject currentGameObject;

    // The GameObject to activate if no buttons in currentGameObject are interactable
    public GameObject targetGameObject;

    void Update()
    {
        // Check if currentGameObject and its buttons are interactable
        if (currentGameObject != null && !HasInteractableButtons())
        {
            // Deactivate currentGameObject and activate targetGameObject
            currentGameObject.SetActive(false);
            targetGameObject.SetActive(true);
        }
    }

    // Function to check if any Button in currentGameObject is interactable
    bool HasInteractableButtons()
    {
        Button[] buttons = currentGameObject.GetComponentsInChildren<Button>(true); // Include inactive children
        foreach (Button button in buttons)
        {
            if (button.interactable)
            {
                return true; // Found an interactable button
            }
        }
        return false; // No interactable buttons found
    }
}
