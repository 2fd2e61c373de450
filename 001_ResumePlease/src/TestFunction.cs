/*
 * Lets callers grant a decoration, money or BI. Each method changes GameData, raises its matching
 * change event, then saves player data.
 */
using Basic;
using ResumePlease;
using UnityEngine;
using GardeRen.Core.Singletons;

public class TestFunction : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddDecoration(string decorationId)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.AddDecorationToDorm(decorationId);
        // The data changes before the event, so listeners see the new value.
        EventManager.Instance.TriggerEvent("OnDormDecorationChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
    }

    public void AddMoney(int money)
    {
        // Negative amounts subtract. Int addition wraps on overflow in C#'s default unchecked
        // context.
        SingletonEntity<GameSaveManager>.Instance.GameData.money += money;
        EventManager.Instance.TriggerEvent("OnMoneyChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
    }

    public void AddBI(int BI)
    {
        SingletonEntity<GameSaveManager>.Instance.GameData.BI += BI;
        EventManager.Instance.TriggerEvent("OnBIChange");
        SingletonEntity<GameSaveManager>.Instance.SavePlayerData();
    }
}
