using UnityEngine;

public class HeartBeatdetect : MonoBehaviour
{
    public GameObject heartbeat;
    private float lastWidth;
    private float lastHeight;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // 初始化记录当前的宽高比
        lastWidth = Screen.width;
        lastHeight = Screen.height;
    }

    // Update is called once per frame
    void Update()
    {
        if (Screen.width != lastWidth || Screen.height != lastHeight)
        {
            Debug.Log("分辨率改变");
            Invoke(nameof(SetFalse), 0.05f);
            Invoke(nameof(SetTrue), 0.05f);

            lastWidth = Screen.width;
            lastHeight = Screen.height;
        }
    }

    void SetTrue()
    {
        heartbeat.SetActive(true);
    }

    void SetFalse()
    {
        heartbeat.SetActive(false);
    }
}
