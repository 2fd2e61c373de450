/*
 * Fills a TMP dropdown with screen resolutions and applies the chosen one. On every enable the
 * list is rebuilt with the current screen size at index 0, followed by the fixed presets minus any
 * equal to that size. SetResolution maps the dropdown index back into this list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSettingsTMP : MonoBehaviour
{
    public TMP_Dropdown resolutionDropdown;

    private readonly List<Resolution> customResolutions = new List<Resolution>
    {
        new Resolution { width = 2560, height = 1440 },
        new Resolution { width = 1920, height = 1080 },
        new Resolution { width = 1366, height = 768 },
        new Resolution { width = 1280, height = 800 },
        new Resolution { width = 960, height = 540 },
        new Resolution { width = 800, height = 600 }
    };

    private List<Resolution> displayedResolutions;

    void OnEnable()
    {
        UpdateResolutionDropdown();
    }

    void UpdateResolutionDropdown()
    {
        resolutionDropdown.ClearOptions();

        Resolution currentGameResolution = new Resolution
        {
            width = Screen.width,
            height = Screen.height
        };

        List<Resolution> displayResolutions = new List<Resolution>(customResolutions);
        // Example: at 1920x1080 the list becomes 1920x1080, 2560x1440, 1366x768, 1280x800,
        // 960x540, 800x600, six entries; at 1600x900 all six presets stay and there are seven.
        displayResolutions.RemoveAll(res => res.width == currentGameResolution.width && res.height == currentGameResolution.height);
        displayResolutions.Insert(0, currentGameResolution); 
        displayedResolutions = displayResolutions;

        List<string> options = new List<string>();
        foreach (Resolution res in displayResolutions)
        {
            options.Add(res.width + " x " + res.height);
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = 0; 
        resolutionDropdown.RefreshShownValue();
    }

    public void SetResolution(int resolutionIndex)
    {
        // Index 0 reads the screen size live. Before the list has been built, a higher index is
        // shifted back by one into the presets. The current fullscreen state is kept.
        Resolution resolution = resolutionIndex == 0 ? 
            new Resolution { width = Screen.width, height = Screen.height } : 
            displayedResolutions != null ? displayedResolutions[resolutionIndex] : customResolutions[resolutionIndex - 1];

        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
}
