/*
 * Shows a sequence of text chunks one at a time with fades, then loads the scene whose build index
 * is nextSceneIndex. Start fades in chunk 0. Each continue click fades the current chunk out and
 * the next one in, and a click on the last chunk loads the scene. While isFading is set, clicks do
 * nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TextManager : MonoBehaviour
{
    public TMP_Text textElement;
    public GameObject continueButton;
    public string[] textChunks;
    public int nextSceneIndex;
    private int currentChunkIndex = 0;
    private bool isFading = false;

    void Start()
    {
        StartCoroutine(FadeInText());
    }

    public void ContinueButtonClicked()
    {
        if (!isFading && currentChunkIndex < textChunks.Length - 1)
        {
            StartCoroutine(FadeOutText());
        }else if (!isFading && currentChunkIndex >= textChunks.Length - 1)
        {
            // Example with three chunks: clicks on chunks 0 and 1 fade to the next chunk, and a
            // click on chunk 2 loads the scene directly.
            SceneManager.LoadScene(nextSceneIndex); 
        }
    }

    System.Collections.IEnumerator FadeInText()
    {
        isFading = true;
        textElement.text = textChunks[currentChunkIndex];
        textElement.alpha = 0;
        continueButton.SetActive(true);
        // Alpha rises by Time.deltaTime each frame, so a fade takes about one second of scaled
        // time, e.g. 60 frames at 60 fps.
        while (textElement.alpha < 1)
        {
            textElement.alpha += Time.deltaTime;
            yield return null;
        }
        isFading = false;
        continueButton.SetActive(true);
    }

    System.Collections.IEnumerator FadeOutText()
    {
        isFading = true;
        while (textElement.alpha > 0)
        {
            textElement.alpha -= Time.deltaTime;
            yield return null;
        }
        
        currentChunkIndex++;
         Debug.Log("Next chunk index: " + currentChunkIndex);
        
        if(currentChunkIndex < textChunks.Length) 
        {
            StartCoroutine(FadeInText());
        }
        else
        {
            Debug.Log("No more text chunks. Transitioning to next scene.");
            SceneManager.LoadScene(nextSceneIndex); 
        }
    }
}
