/*
 * Owns the display and date-format settings and persists them in PlayerPrefs under the keys
 * Resolution, Fullscreen and DateTimeFormat. Setup must run once before use. It detects a Steam
 * Deck first, because both resolution paths force 1280x720 fullscreen there, then restores the
 * saved resolution and date format. SetResolution applies and stores a resolution and raises
 * ResolutionChanged. SetDateTimeFormat stores the choice and publishes Event_DataFormatChanged
 * through GameManager. Both structs compare by value, so list lookups match on every field.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    public class GameSettingManager : SingletonEntity<GameSettingManager>
    {
        public event Action<GameResolution, bool> ResolutionChanged;
        public bool IsSteamDeck { get; private set; }

        public readonly List<GameDateTimeFormat> dateFormats = new List<GameDateTimeFormat>()
        {
            new GameDateTimeFormat()
            {
                // These ids are what gets stored in PlayerPrefs, so they must stay unique and
                // unchanged for saved choices to map back.
                id = 0,
                format = "yyyy-MM-dd",
                label = "YY-MM-DD"
            },
            new GameDateTimeFormat()
            {
                id = 1,
                format = "dd-MM-yyyy",
                label = "DD-MM-YY"
            },
            new GameDateTimeFormat()
            {
                id = 2,
                format = "MM-dd-yyyy",
                label = "MM-DD-YY"
            },
        };

        // 白名单：只提供这些分辨率供玩家选
        public readonly List<GameResolution> resolutions = new List<GameResolution>()
        {
            new GameResolution(3840, 2160),
            new GameResolution(1920, 1080),
            new GameResolution(1600, 900),
            new GameResolution(1280, 720),
            new GameResolution(960, 540),
            new GameResolution(800, 450)
        };

        private static readonly GameResolution SteamDeckResolution = new GameResolution(1280, 720);

        public GameResolution currentResolution;
        public bool currentFullscreen;
        public GameDateTimeFormat currentDateFormat;

        public void Setup()
        {
            IsSteamDeck = DetectSteamDeck();
            SetupResolution();
            SetupDateTimeFormat();
        }

        private void SetupDateTimeFormat()
        {
            var id = PlayerPrefs.GetInt("DateTimeFormat", 0);
            // An unmatched stored id yields the default struct, with id 0 and a null format and
            // label.
            currentDateFormat = dateFormats.Find(item => item.id == id);
        }

        private void SetupResolution()
        {
            Application.targetFrameRate = -1; // 禁用帧率限制
            QualitySettings.vSyncCount = 1; // 启用垂直同步

            if (IsSteamDeck)
            {
                SetResolution(SteamDeckResolution, true);
                return;
            }

            var resolutionLabel = PlayerPrefs.GetString("Resolution", "1920x1080");
            var fullscreen = PlayerPrefs.GetInt("Fullscreen", 1) == 1;
            // Saved resolutions are matched by label text such as 1920x1080, so a stored label
            // outside the whitelist finds nothing.
            var resolution = resolutions.Find(item => item.ShowLabel() == resolutionLabel);
            // Find returns default(GameResolution), which is 0x0, when nothing matches, and that
            // triggers the 1920x1080 fallback.
            if (resolution.Equals(default(GameResolution)))
            {
                resolution = new GameResolution(1920, 1080);
            }

            SetResolution(resolution, fullscreen);
        }

        public void SetResolution(GameResolution resolution, bool fullscreen)
        {
            if (IsSteamDeck)
            {
                // Caller arguments are overridden here as well, so even a menu choice on a Steam
                // Deck applies and stores 1280x720 fullscreen.
                resolution = SteamDeckResolution;
                fullscreen = true;
            }

            currentResolution = resolution;
            currentFullscreen = fullscreen;
            Screen.SetResolution(resolution.width, resolution.height, fullscreen);

            PlayerPrefs.SetInt("Fullscreen", fullscreen ? 1 : 0);
            PlayerPrefs.SetString("Resolution", resolution.ShowLabel());

            ResolutionChanged?.Invoke(resolution, fullscreen);
        }

        public void SetDateTimeFormat(GameDateTimeFormat dateTimeFormat)
        {
            currentDateFormat = dateTimeFormat;
            PlayerPrefs.SetInt("DateTimeFormat", dateTimeFormat.id);
            GameManager.Instance.Publish(new Event_DataFormatChanged());
        }

        public int GetResolutionIndex(GameResolution resolution)
        {
            // Returns -1 for a resolution outside the whitelist, for example 1366x768.
            return resolutions.FindIndex(item => item.Equals(resolution));
        }

        public int GetDateTimeFormatIndex(GameDateTimeFormat dateTimeFormat)
        {
            // Equality covers id, format and label, so a struct with any field changed gets -1.
            return dateFormats.FindIndex(item => item.Equals(dateTimeFormat));
        }

        private bool DetectSteamDeck()
        {
            // The && keeps SteamUtils from being called when Steam is not initialized.
            return SteamManager.Initialized && SteamUtils.IsSteamRunningOnSteamDeck();
        }
    }

    public class Event_DataFormatChanged
    {
    }

    // 纯 struct，便于相等判断与序列化（如需持久化）
    public struct GameDateTimeFormat
    {
        public int id;
        public string format;
        public string label;
        public string ShowLabel() => label;
        /// <summary>
        /// With a null format, DateTime.ToString falls back to the general pattern.
        /// </summary>
        public string FormatDate(DateTime dateTime) => dateTime.ToString(format);
    }

    // 纯 struct，便于相等判断与序列化（如需持久化）
    public struct GameResolution
    {
        public int width;
        public int height;
        /// <summary>
        /// This label is also the PlayerPrefs value that SetupResolution matches against.
        /// </summary>
        public string ShowLabel() => $"{width}x{height}";

        public GameResolution(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
