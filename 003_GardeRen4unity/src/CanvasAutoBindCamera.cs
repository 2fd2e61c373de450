/*
 * Rebinds a canvas to a camera: each LateUpdate until it succeeds, it forces Screen Space -
 * Camera, assigns Camera.main or else the first active camera, then disables itself.
 */
using UnityEngine;

/// <summary>
/// Canvas 失去绑定后
/// 在 LateUpdate 将 Canvas 重新绑定到主摄像机
/// </summary>
public class CanvasAutoBindCamera : MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;

    private void Awake()
    {
        if (!canvas)
        {
            // If no Canvas is found here either, LateUpdate returns every frame.
            canvas = GetComponent<Canvas>();
        }
    }

    private void LateUpdate()
    {
        if (!canvas)
        {
            return;
        }

        // 若已绑定摄像机 直接停止工作
        if (canvas.worldCamera != null)
        {
            // Disabling stops further LateUpdate calls; re-enabling the component repeats the
            // check.
            enabled = false;
            return;
        }

        // 强制 Screen Space - Camera
        if (canvas.renderMode != RenderMode.ScreenSpaceCamera)
        {
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
        }

        // 首选 Camera.main
        Camera cam = Camera.main;

        // 兜底：取任意活动 Camera
        if (cam == null && Camera.allCamerasCount > 0)
        {
            Camera[] cams = new Camera[Camera.allCamerasCount];
            Camera.GetAllCameras(cams);
            cam = cams[0];
        }

        if (cam == null)
        {
            // The component stays enabled, so it retries next frame.
            return;
        }

        canvas.worldCamera = cam;

        // 一次成功就退役
        enabled = false;
    }
}
