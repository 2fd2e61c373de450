using ResumePlease.UI.Interview.SecondaryPanel;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class OffworkPanel : MonoBehaviour
{
    public Button OffPanel;
    public bool PanelOut;
    public SecondaryPanelUI SecondaryPanelUI;
    public Button ContinueWork;
    public bool Continue;

    // Start is called before the first frame update
    void Start()
    {
        Continue = false;
    }
}
