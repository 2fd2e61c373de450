/*
 * Plays UI sound effects as one-shots on a single AudioSource, each through a public method to be
 * hooked to UI events. A 0.5 second cooldown drops repeated calls. Hover sounds keep their own
 * timestamp, while all the other methods share lastButtonClickTime, so any one of them blocks the
 * rest for half a second.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource buttonSound;
    public AudioClip btnClick, btnHover, btnAccept, btnReject, btnPay, btnGenerate;
    public AudioClip UISelectThanks, UITab1, UITab2, UIBubbles, btnBeans, UI8bitmelody;

    private float intervalTime = 0.5f;
    /// <summary>
    /// Both timestamps start at 0 and are compared with Time.time, so calls within the first half
    /// second of Time.time play nothing.
    /// </summary>
    private float lastButtonClickTime;
    private float lastButtonHoverTime;

    public void ButtonHover()
    {
        // Example: a hover at 2.0 s plays, another at 2.3 s is dropped, and one at 2.6 s plays; a
        // click at 2.3 s still plays, since clicks use the other timestamp.
        if (Time.time - lastButtonHoverTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnHover);
            lastButtonHoverTime = Time.time;
        }
    }

    public void ButtonClick()
    {
        // Time.time is scaled time, so while Time.timeScale is 0 it stops advancing; once one
        // sound of this group has played, the rest stay silent until time runs again.
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnClick);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonAccept()
    {
        // Shares the click timestamp, so an accept 0.3 s after a click is dropped.
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnAccept);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonReject()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnReject);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonPay()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnPay);
            lastButtonClickTime = Time.time;
        }
    }

    public void ButtonGenerate()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnGenerate);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_SelectThanks()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UISelectThanks);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_Tab1()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UITab1);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_Tab2()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UITab2);
            lastButtonClickTime = Time.time;
        }
    }

    public void UI_dialoguebubbles()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UIBubbles);
            lastButtonClickTime = Time.time;
        }
    }
    public void Btn_Beans()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(btnBeans);
            lastButtonClickTime = Time.time;
        }
    }
    public void UI_8bitsounds()
    {
        if (Time.time - lastButtonClickTime >= intervalTime)
        {
            buttonSound.PlayOneShot(UI8bitmelody);
            lastButtonClickTime = Time.time;
        }
    }

}
