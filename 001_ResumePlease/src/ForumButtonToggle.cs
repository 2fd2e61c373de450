/*
 * Holds Inspector references to forum, mail, store, bill, save, background and home objects plus
 * two buttons; none of its methods read or change them.
 */
using ResumePlease;
using UnityEngine;
using UnityEngine.UI;

public class ForumButtonToggle : MonoBehaviour
{
    public GameObject forumDetail;
    public GameObject forum;
    public GameObject mail;
    public GameObject store;
    public GameObject bill;
    public GameObject save;
    public GameObject background1;
    public GameObject background2;
    public GameObject home;
    public GameObject button; // Assign the button in the Inspector
    public GameObject button2; // Assign the button2 in the Inspector

    private void Start()
    {
    }
    
    void Update()
    {
       
    }
    
    /// <summary>
    /// A click wired to this method changes no state.
    /// </summary>
    public void OnButtonClick()
    {

        
    }
   
}
