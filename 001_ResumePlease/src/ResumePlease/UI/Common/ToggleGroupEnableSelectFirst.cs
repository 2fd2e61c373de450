/*
 * On each enable, if none of the group's toggles is on, turns on the first Toggle found under the
 * ToggleGroup's object, so the group does not open with nothing chosen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Common
{
  [RequireComponent(typeof(ToggleGroup))]
  public class ToggleGroupEnableSelectFirst : MonoBehaviour
  {
    ToggleGroup toggleGroup;

    private void Awake()
    {
      toggleGroup = GetComponent<ToggleGroup>();
    }

    private void OnEnable()
    {
      if (toggleGroup == null)
        return;

      // 2. 检查是否有任何开关被激活 (即检查toggles数量是否为0)
      if (toggleGroup.ActiveToggles().Count() == 0)
      {
        // 3. 找到第一个Toggle并设置为激活部分
        var firstToggle = toggleGroup.GetComponentsInChildren<Toggle>().FirstOrDefault();
        if (firstToggle != null)
        {
          // 4. 直接设置为激活状态
          firstToggle.isOn = true;
        }
      }
    }
  }
}
