/*
 * Checks every CHECK_INTERVAL seconds whether targetUI is active in the hierarchy. If enabled, it
 * also requires the saved current day to equal checkDay. If set, it also requires the trigger's
 * config to be completed. When all hold, it invokes onTargetUIActive after delay seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;
using GardeRen.Utils;
using GardeRen4unity.Configs;

namespace ResumePlease.UI.Common
{
  public class WaitForActiveUI : GameUIComponentBhv
  {
    [SerializeField]
    private bool needCheckDay;
    [SerializeField]
    private int checkDay = 29;
    public UTriggerSo trigger;

    public GameObject targetUI;

    public float delay = 0.25f;

    public UnityEvent onTargetUIActive;

    private bool completed = false;

    private const float CHECK_INTERVAL = 0.1f;
    private GameTimer checkTimer;

    public override void OnCmpAwake()
    {
      base.OnCmpAwake();

      checkTimer = new GameTimer(CHECK_INTERVAL, false);
    }

    public override void OnCmpUpdate()
    {
      base.OnCmpUpdate();

      if (completed)
        return;

      checkTimer.UpdateAsRepeat(Time.deltaTime, Check);
    }

    void Check()
    {
      if (needCheckDay)
      {
        var today = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
        if (today != checkDay)
          return;
      }

      if (trigger != null &&
          !SingletonEntity<UTriggerManager>.Instance.WasCompleted(trigger.config))
        return;

      if (targetUI.activeInHierarchy)
      {
        StartCoroutine(DelayActive());
        // Setting completed stops all further checks, so the event is started only once.
        // Deactivating the object during the delay stops the coroutine, and the event is then
        // never raised.
        completed = true;
      }
    }

    IEnumerator DelayActive()
    {
      // WaitForSeconds uses scaled time, so the delay stalls while Time.timeScale is zero.
      yield return new WaitForSeconds(delay);
      onTargetUIActive?.Invoke();
    }
  }
}
