/*
 * Test screen that builds a head image from a chosen template and shows it on every listed head
 * image component. Awake creates the config and resource singletons before reading any configs,
 * then fills the dropdown with template ids in list order.
 */
using ResumePlease;
using ResumePlease.Interview.Character;
using ResumePlease.UI.Interview.Components;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class HeadImgTestUI : MonoBehaviour
{
    public TMP_Dropdown dropdown;
    public Button clickButton;
    public Toggle illegalToggle;

    // 獲取所有CharacterHeadImgUIComponent*
    public List<CharacterHeadImgUIComponent> headImgs;

    void Awake()
    {
        SingletonEntity<GameConfigManager>.CreateInstance();
        SingletonEntity<GameResourceManager>.CreateInstance();

        clickButton.onClick.AddListener(OnClick);

        dropdown.options.Clear();
        foreach (HeadImgTempleteConfig item in SingletonEntity<GameConfigManager>.Instance.GetConfigList<HeadImgTempleteConfig>())
        {
            dropdown.options.Add(new TMP_Dropdown.OptionData(item.id));
        }
    }

    void OnClick()
    {
        // dropdown.value indexes the same config list that filled the options, so both must keep
        // the same order.
        HeadImgTempleteConfig config =
            SingletonEntity<GameConfigManager>.Instance.GetConfigList<HeadImgTempleteConfig>()[dropdown.value];

        HeadImg headImg = HeadImgGenerator.Generator(null, 0, 0, config, illegalToggle.isOn);
        // One generated image is shared by all components, so they all show the same result.
        foreach (var item in headImgs)
        {
            item.SetHeadImg(headImg);
        }
    }
}
