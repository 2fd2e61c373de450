using System;
using System.Collections.Generic;
using DG.Tweening;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Configs;
using Sirenix.OdinInspector;
using UnityEngine;
using GardeRen.Core.Singletons;

[Serializable]
public class WeatherPrefabPair
{
    public Weather weather;
    public GameObject prefab;
}
[Serializable]
public class AnimateWeatherAseprite : SerializedMonoBehaviour {
    // Set of weather prefabs, which can be instantiated under the animation controller
    [Header("Weather Prefabs")]
    [SerializeField]
    private List<WeatherPrefabPair> weatherPrefabList;

    [SerializeField]
    private List<WeatherPrefabPair> cityWeatherPrefabList;

    // Reference to the ReadSpriteAnimation component, shared by all weather
    [Header("Aseprite Animation Controller")]
    [SerializeField]
    private ReadSpriteAnimation spriteAnimationController;

    // Mapping: Weather Enum -> Prefab
    private Dictionary<Weather, GameObject> weatherPrefabs = new Dictionary<Weather, GameObject>();

    // Reference to the currently active weather object
    private GameObject currentWeatherObject;

    private void Start()
    {
        weatherPrefabs.Clear();
        List<WeatherPrefabPair> currentWeatherPrefabList;
        var dormTier = SingletonEntity<GameSaveManager>.Instance.GameData.dormStateSaveData.dormTier;
        if (SingletonEntity<DormContext>.Instance.Config.cityWeahter)
        {
            dormTier = DormTierEnum.City;
        }
        switch (dormTier)
        {
            case DormTierEnum.Default:
                currentWeatherPrefabList = weatherPrefabList;
                break;
            case DormTierEnum.City:
                currentWeatherPrefabList = cityWeatherPrefabList;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        foreach (var pair in currentWeatherPrefabList)
        {
            if (!weatherPrefabs.ContainsKey(pair.weather))
            {
                weatherPrefabs[pair.weather] = pair.prefab;
            }
        }
        
        UpdateWeather();
    }

    private void UpdateWeather()
    {
        // Obtain the current weather from the DormContext
        Weather currentWeather = SingletonEntity<DormContext>.Instance.currentWeather;

        // First, destroy the previous weather object (if it exists)
        if (currentWeatherObject != null)
        {
            Destroy(currentWeatherObject);
        }

        // Get the prefab corresponding to the current weather
        if (weatherPrefabs.TryGetValue(currentWeather, out GameObject weatherPrefab))
        {
            // Instantiate the prefab as a child of the animation controller
            currentWeatherObject = Instantiate(weatherPrefab, spriteAnimationController.transform);
            
            // Reset the instantiated object's local position
            currentWeatherObject.transform.localPosition = Vector3.zero;

            // Retrieve the SpriteRenderer and Animator components
            SpriteRenderer sr = currentWeatherObject.GetComponent<SpriteRenderer>();
            Animator animator = currentWeatherObject.GetComponent<Animator>();

            if (sr == null || animator == null)
            {
                Debug.LogError($"Weather object {weatherPrefab.name} is missing SpriteRenderer or Animator!");
                return;
            }

            // Pass the SpriteRenderer and Animator to ReadSpriteAnimation
            spriteAnimationController.SetSpriteRendererAndAnimator(sr, animator);

            Debug.Log($"Weather updated: {currentWeather}, Assigned SR: {sr}, Animator: {animator}");
        }
        else
        {
            Debug.LogError("No weather prefab assigned for " + currentWeather);
        }
    }
}
