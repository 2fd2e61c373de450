/*
 * Loads the scene named StartMenu, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToStartScene : MonoBehaviour
{
    public void ReturnToStart()
    {
        SceneManager.LoadScene("StartMenu");
    }
}
