/*
 * Lets the user scratch away a UI image by painting a brush into a CPU-side mask that the
 * material's shader samples as _MaskTex. Initialize builds an all-white mask, assigns it to a new
 * material on the Image and records the pixel total. Pointer down and drag events, or every frame
 * while hovering when erasing isn't limited to presses, map the pointer to mask texels, zero a
 * disc and re-upload the texture. Once the zeroed share reaches eraseThreshold, onErased fires
 * once and the object deactivates; ResetMask restores it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ErasableHoverImage : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
	[Header("Mask")]
	[Range(64f, 2048f)]
	public int maskResolution = 512;

	public int brushRadiusPx = 28;

	[Range(0f, 1f)]
	public float eraseThreshold = 0.85f;

	[Header("Behavior")]
	public bool eraseOnlyWhilePressed = true;

	public bool useUnscaledTime = true;

	public Action onErased;

	[Header("Runtime References")]
	[SerializeField]
	private Shader erasableMaskShader;

	private Image _img;

	private Material _mat;

	private Texture2D _maskTex;

	private Color32[] _maskPixels;

	private int _totalPixels;

	/// <summary>
	/// Counts each texel once, when it first turns from nonzero to zero, so overlapping strokes
	/// never count twice.
	/// </summary>
	private int _erasedPixels;

	private bool _pressed;

	private bool _inside;

	private bool _initialized;

	private bool _erasedTriggered;

	private void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		_img = GetComponent<Image>();
		Shader shader = ((erasableMaskShader != null) ? erasableMaskShader : Shader.Find("UI/ErasableMask"));
		if (shader == null)
		{
			Debug.LogError("[ErasableHoverImage] Shader 'UI/ErasableMask' not found. ");
			enabled = false;
			return;
		}
		_mat = new Material(shader);
		((Graphic)_img).material = _mat;
		// R8 stores the single channel the mask needs, and RGBA32 is the fallback where R8 is
		// unsupported.
		TextureFormat format = (SystemInfo.SupportsTextureFormat(TextureFormat.R8) ? TextureFormat.R8 : TextureFormat.RGBA32);
		// The final argument creates the texture as linear, so the bytes 255 and 0 reach the
		// shader as 1 and 0.
		_maskTex = new Texture2D(maskResolution, maskResolution, format, false, true);
		_maskTex.wrapMode = TextureWrapMode.Clamp;
		_maskTex.filterMode = FilterMode.Bilinear;
		_maskPixels = new Color32[maskResolution * maskResolution];
		for (int i = 0; i < _maskPixels.Length; i++)
		{
			_maskPixels[i] = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
		}
		_maskTex.SetPixels32(_maskPixels);
		_maskTex.Apply(false, false);
		_mat.SetTexture("_MaskTex", _maskTex);
		_totalPixels = _maskPixels.Length;
		_erasedPixels = 0;
		_erasedTriggered = false;
		_initialized = true;
		Debug.Log(string.Format("[ErasableHoverImage] Initialized. Shader={0}, Format={1}", shader.name, format));
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		_inside = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		_inside = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (_initialized)
		{
			_pressed = true;
			TryErase(eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (_initialized)
		{
			TryErase(eventData);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (_initialized)
		{
			_pressed = false;
			// Pressed erasing is checked only on release, not while dragging. At 512 and 0.85, about 222,823
			// erased pixels are needed.
			float erasedRatio = ((_totalPixels <= 0) ? 0f : ((float)_erasedPixels / (float)_totalPixels));
			if (!_erasedTriggered && erasedRatio >= eraseThreshold)
			{
				_erasedTriggered = true;
				onErased?.Invoke();
				gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (!_initialized || eraseOnlyWhilePressed || !_inside)
		{
			return;
		}
		EventSystem current = EventSystem.current;
		if (current)
		{
			// Hover mode builds its own event from the mouse position. That event has no press or
			// enter camera, so the hit test in TryErase uses a null camera.
			PointerEventData eventData = new PointerEventData(current)
			{
				position = (Vector2)Input.mousePosition
			};
			TryErase(eventData);
			if (!_erasedTriggered && _totalPixels > 0 && (float)_erasedPixels / (float)_totalPixels >= eraseThreshold)
			{
				_erasedTriggered = true;
				onErased?.Invoke();
				gameObject.SetActive(false);
			}
		}
	}

	private void TryErase(PointerEventData eventData)
	{
		if ((eraseOnlyWhilePressed && !_pressed) || _img == null || _maskTex == null)
		{
			return;
		}
		RectTransform rectTransform = ((Graphic)_img).rectTransform;
		Camera eventCamera = ((eventData.pressEventCamera != null) ? eventData.pressEventCamera : eventData.enterEventCamera);
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventCamera, out var localPoint))
		{
			return;
		}
		Rect rect = rectTransform.rect;
		// InverseLerp gives 0 at the rect's left edge and 1 at its right; a rect spanning -100 to
		// 100 maps x = 0 to 0.5.
		float u = Mathf.InverseLerp(rect.xMin, rect.xMax, localPoint.x);
		Rect rect2 = rectTransform.rect;
		float v = Mathf.InverseLerp(rect2.yMin, rect2.yMax, localPoint.y);
		if (!(u < 0f) && !(u > 1f) && !(v < 0f) && !(v > 1f))
		{
			// Scaling by resolution minus 1 maps the edges to the first and last texel. With 512,
			// u = 0.5 gives RoundToInt(255.5) = 256.
			int cx = Mathf.RoundToInt(u * (float)(maskResolution - 1));
			int cy = Mathf.RoundToInt(v * (float)(maskResolution - 1));
			DrawCircleToZero(cx, cy, brushRadiusPx);
			// The whole pixel array is re-uploaded after each stamp, which is what makes the
			// stroke visible.
			_maskTex.SetPixels32(_maskPixels);
			_maskTex.Apply(false, false);
		}
	}

	private void DrawCircleToZero(int cx, int cy, int radius)
	{
		int radiusSq = radius * radius;
		// The loop box is clipped to the mask, so a brush near an edge only touches texels inside
		// it.
		int minX = Mathf.Max(0, cx - radius);
		int maxX = Mathf.Min(maskResolution - 1, cx + radius);
		int minY = Mathf.Max(0, cy - radius);
		int maxY = Mathf.Min(maskResolution - 1, cy + radius);
		for (int i = minY; i <= maxY; i++)
		{
			int dySq = (i - cy) * (i - cy);
			for (int j = minX; j <= maxX; j++)
			{
				// Comparing squared integer distances avoids a square root. A radius of 28 covers
				// about 2,463 texels when the disc lies fully inside the mask.
				if ((j - cx) * (j - cx) + dySq <= radiusSq)
				{
					int index = i * maskResolution + j;
					if (_maskPixels[index].r != 0)
					{
						_maskPixels[index] = new Color32((byte)0, (byte)0, (byte)0, (byte)255);
						_erasedPixels++;
					}
				}
			}
		}
	}

	public void ResetMask()
	{
		if (!_initialized)
		{
			return;
		}
		for (int i = 0; i < _maskPixels.Length; i++)
		{
			_maskPixels[i] = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
		}
		_erasedPixels = 0;
		_erasedTriggered = false;
		_maskTex.SetPixels32(_maskPixels);
		_maskTex.Apply(false, false);
		gameObject.SetActive(true);
	}

	private void OnDestroy()
	{
		if (_mat != null)
		{
			UnityEngine.Object.Destroy(_mat);
		}
		if (_maskTex != null)
		{
			UnityEngine.Object.Destroy(_maskTex);
		}
	}
}
