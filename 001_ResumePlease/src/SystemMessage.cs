/*
 * Turns purchase events into dorm decorations and saved progress through the shared EventManager.
 * Awake registers nineteen named handlers and OnDestroy removes the same pairs, so the object
 * reacts to these events only while it exists. The B_ handlers below each add the matching D_ id
 * to the dorm data, announce OnDormDecorationChange and save. All of them except the cake handler
 * then run the matching D_ handler with a null message. Start replays the cake purchase once a
 * trigger has completed.
 */
using System.Collections.Generic;
using Basic;
using ResumePlease;
using UnityEngine;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

public partial class SystemMessage : MonoBehaviour
{
    /// <summary>
    /// Awake runs before Start, so the B_cake1 listener is already registered when Start may raise
    /// that event.
    /// </summary>
    private void Awake()
    {
        EventManager.Instance.StartListening("D_poster1", OnD_poster1);
        EventManager.Instance.StartListening("D_plant1", OnD_plant1);
        EventManager.Instance.StartListening("D_cake1", OnD_cake1);
        EventManager.Instance.StartListening("D_aroma", OnD_aroma);
        EventManager.Instance.StartListening("D_card1", OnD_card1);
        EventManager.Instance.StartListening("D_mp3", OnD_mp3);
        EventManager.Instance.StartListening("D_book1", OnD_book1);
        EventManager.Instance.StartListening("B_tea1", OnB_tea1);
        EventManager.Instance.StartListening("B_coke1", OnB_coke1);
        EventManager.Instance.StartListening("B_poster1", OnB_poster1);
        EventManager.Instance.StartListening("B_plant1", OnB_plant1);
        EventManager.Instance.StartListening("B_cake1", OnB_cake1);
        EventManager.Instance.StartListening("B_aroma", OnB_aroma);
        EventManager.Instance.StartListening("B_card1", OnB_card1);
        EventManager.Instance.StartListening("B_mp3", OnB_mp3);
        EventManager.Instance.StartListening("B_book1", OnB_book1);
        EventManager.Instance.StartListening("Add_Mail_BillUnpaid", OnAdd_Mail_BillUnpaid);
        EventManager.Instance.StartListening("Add_Mail_BillPaid", OnAdd_Mail_BillPaid);
        EventManager.Instance.StartListening("Add_Mail_VisaUnPaid", OnAdd_Mail_VisaUnPaid);

    }

// Ensure cleanup to avoid issues when the object is destroyed
    private void OnDestroy()
    {
        // Stop listening to avoid memory leaks
        EventManager.Instance.StopListening("D_poster1", OnD_poster1);
        // Each name and handler pair here mirrors one in Awake; a subscription added there without
        // its removal here would stay registered after this object is destroyed.
        EventManager.Instance.StopListening("D_plant1", OnD_plant1);
        EventManager.Instance.StopListening("D_cake1", OnD_cake1);
        EventManager.Instance.StopListening("D_aroma", OnD_aroma);
        EventManager.Instance.StopListening("D_card1", OnD_card1);
        EventManager.Instance.StopListening("D_mp3", OnD_mp3);
        EventManager.Instance.StopListening("D_book1", OnD_book1);
        EventManager.Instance.StopListening("B_tea1", OnB_tea1);
        EventManager.Instance.StopListening("B_coke1", OnB_coke1);
        EventManager.Instance.StopListening("B_poster1", OnB_poster1);
        EventManager.Instance.StopListening("B_plant1", OnB_plant1);
        EventManager.Instance.StopListening("B_cake1", OnB_cake1);
        EventManager.Instance.StopListening("B_aroma", OnB_aroma);
        EventManager.Instance.StopListening("B_card1", OnB_card1);
        EventManager.Instance.StopListening("B_mp3", OnB_mp3);
        EventManager.Instance.StopListening("B_book1", OnB_book1);
        EventManager.Instance.StopListening("Add_Mail_BillUnpaid", OnAdd_Mail_BillUnpaid);
        EventManager.Instance.StopListening("Add_Mail_BillPaid", OnAdd_Mail_BillPaid);
        EventManager.Instance.StopListening("Add_Mail_VisaUnPaid", OnAdd_Mail_VisaUnPaid);
    }
    void Start()
    {
        // This check runs on every Start. While the trigger counts as completed, each start raises
        // B_cake1, so OnB_cake1 adds D_cake1 and saves again every time.
        if ( SingletonEntity<UTriggerManager>.Instance.WasCompleted("E10310") )
        {
            EventManager.Instance.TriggerEvent("B_cake1");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnD_cake1(Dictionary<string, object> message)
    {
    }

    /// <summary>
    /// OnB_card1 calls this with a null message, so any code added here must not read message
    /// without a null check.
    /// </summary>
    private void OnD_card1(Dictionary<string, object> message)
    {

    }

    /// <summary>
    /// OnB_mp3 also calls this with a null message.
    /// </summary>
    private void OnD_mp3(Dictionary<string, object> message)
    {
        
    }

    private void OnB_poster1(Dictionary<string, object> message)
    {
        // GameData changes before the event fires, so listeners that read it during the event see
        // the new decoration; saving last writes out the updated state.
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_poster1");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
       
        // The purchase then hands off to the placement handler; no event payload is forwarded,
        // hence the null message.
        OnD_poster1(null);
    }

    /// <summary>
    /// The same add, announce, save and hand-off sequence repeats for plant, aroma, card, mp3 and
    /// book, each with its own D_ id.
    /// </summary>
    private void OnB_plant1(Dictionary<string, object> message)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_plant1");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
     
        OnD_plant1(null);
    }

    private void OnB_cake1(Dictionary<string, object> message)
    {
        // Unlike the other purchase handlers here, this one stops after saving and does not call
        // OnD_cake1.
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_cake1");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
    }

    private void OnB_aroma(Dictionary<string, object> message)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_aroma");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
    
        OnD_aroma(null);
    }

    private void OnB_card1(Dictionary<string, object> message)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_card1");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
  
        OnD_card1(null);
    }

    private void OnB_mp3(Dictionary<string, object> message)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_mp3");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();   
        OnD_mp3(null);
    }

    private void OnB_book1(Dictionary<string, object> message)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm("D_book1");
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
       
        OnD_book1(null);
    }
    
    private void OnAdd_Mail_BillUnpaid(Dictionary<string, object> message)
    {

    }

    private void OnAdd_Mail_BillPaid(Dictionary<string, object> message)
    {
       

    }
    
    private void OnAdd_Mail_VisaUnPaid(Dictionary<string, object> message)
    {
       
    }
}
