/*
 * Types a feedback text into a TextMeshPro label one character at a time, then shows the OVER
 * object when typing ends or when there is nothing to type. OnEnable takes a fresh copy of the
 * text from Comment's faultTextBuilder and resets the counters. Update then advances the typing
 * each frame and lets a left click jump straight to the full text. OnFinish is the shared exit for
 * both paths.
 */
using ResumePlease.UI.Assessment.Step1;
using TMPro;
using UnityEngine;
using GardeRen4unity;

public class BadSummary : MonoBehaviour
{
    private float timer = 0f;      
    private string words;          
    private bool isActive = false; 
    public TextMeshProUGUI myText; 
    /// <summary>
    /// Despite its name, this is the delay in seconds between characters: at 0.2 one character
    /// appears every 0.2 s, five per second. OnEnable raises it to at least 0.1.
    /// </summary>
    public float charsPerSecond = 0.2f; 
    private int currentPos = 0; 
    public GameObject OVER;
    public  DemoAssessmentStep1FeedbackComponentUI Comment;

    private void OnEnable()
    {
        timer = 0;
        currentPos = 0;
        charsPerSecond = Mathf.Max(0.1f, charsPerSecond);
        myText.text = "";
        words = Comment.faultTextBuilder.ToString();
        // A text equal to a single space skips typing and shows OVER at once.
        if (words!=" ")
        {
            isActive = true;
            return;
        }
        OVER.SetActive(true);
    }

    void Update()
    {
        OnStartWriter();

        // Left click (or tap) to skip typing and show full text
        if (isActive && InputCompat.LeftClickDown())
        {
            SkipTyping();
        }
    }
    
    /// <summary>Instantly reveal the full text and finish</summary>
    private void SkipTyping()
    {
        if (!isActive) return;
        myText.text = Comment.faultTextBuilder.ToString(); // ensure full string
        OnFinish();
    }

    public  void StartEffect()
    {
        isActive = true;
    }

    private  void OnStartWriter()
    {
        if (isActive)
        {
            timer += Time.deltaTime;
            if (timer >= this.charsPerSecond)
            {
                timer = 0;
                currentPos++;
                myText.text = words.Substring(0, currentPos);
                
                SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(AudioTagEnum.Interaction4);
                
                if (currentPos >= words.Length)
                {
                    OnFinish();
                }
            }
        }
    }

    private  void OnFinish()
    {
        isActive = false;
        timer = 0;
        // currentPos is reset here and in OnEnable, so the next enable starts typing from the
        // first character.
        currentPos = 0;
        OVER.SetActive(true);
    }
}
