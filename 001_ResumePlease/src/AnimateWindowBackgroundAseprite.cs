/*
 * Chooses a window background prefab at start from the saved dorm tier, switching to City whenever
 * the dorm config's cityWeahter flag is set, and instantiates it under the animation controller's
 * transform. The new instance's SpriteRenderer and Animator are passed to ReadSpriteAnimation,
 * which then drives whichever background was spawned. Any previous instance held in _currentObj is
 * destroyed first, so only one spawned background is tracked at a time.
 */
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen.Core.Singletons;

public class AnimateWindowBackgroundAseprite : MonoBehaviour
{
    [Header("Background Prefabs")]
    [SerializeField] private GameObject defaultBackgroundPrefab;
    [SerializeField] private GameObject cityBackgroundPrefab;
    [Header("Aseprite Animation Controller")]
    [SerializeField] private ReadSpriteAnimation spriteAnimationController;
    private GameObject _currentObj;
    void Start()
    {
        UpdateBackground();
    }

    void UpdateBackground()
    {
        DormTierEnum tier = SingletonEntity<GameSaveManager>.Instance.GameData.dormStateSaveData.dormTier;
        // The flag overrides the save: a saved Default tier still gets the city prefab when
        // cityWeahter is true.
        if (SingletonEntity<DormContext>.Instance.Config.cityWeahter)
        {
            tier = DormTierEnum.City;
        }
        if (_currentObj != null)
        {
            Destroy(_currentObj);
            _currentObj = null;
        }
        // Any other tier value throws here, after the old instance has already been destroyed.
        GameObject prefab = tier switch
        {
            DormTierEnum.Default => defaultBackgroundPrefab,
            DormTierEnum.City => cityBackgroundPrefab,
            _ => throw new System.ArgumentOutOfRangeException()
        };

        if (!prefab)
        {
            Debug.LogError($"Background prefab is not assigned for dormTier: {tier}");
            return;
        }

        if (!spriteAnimationController)
        {
            Debug.LogError("spriteAnimationController is not assigned.");
            return;
        }
        _currentObj = Instantiate(prefab, spriteAnimationController.transform);
        // Zeroing localPosition puts the background at the controller's origin, whatever position
        // the prefab was authored with.
        _currentObj.transform.localPosition = Vector3.zero;

        var spriteRenderer = _currentObj.GetComponent<SpriteRenderer>();
        var animator = _currentObj.GetComponent<Animator>();

        if (spriteRenderer == null || animator == null)
        {
            Debug.LogError($"Background object {prefab.name} is missing SpriteRenderer or Animator!");
            return;
        }
        spriteAnimationController.SetSpriteRendererAndAnimator(spriteRenderer, animator);
    }
    
}
