/*
 * On each frame while the Animator has a clip playing on layer 0, copies the sprite currently
 * shown by the SpriteRenderer into a UI Image. The renderer and the animator can be replaced at
 * runtime through SetSpriteRendererAndAnimator.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadSpriteAnimation : MonoBehaviour
{
    [Header("Asprite Animator")]
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Image image;
    [SerializeField]
    private Animator animator;

   void Start()
    {
    }


    // 用于从外部设置 spriteRenderer 和 animator 的方法
    public void SetSpriteRendererAndAnimator(SpriteRenderer newSpriteRenderer, Animator newAnimator)
    {
        spriteRenderer = newSpriteRenderer;
        animator = newAnimator;
    }
    void Update()
    {
        if (animator != null && animator.GetCurrentAnimatorClipInfo(0).Length > 0)
        {
            Sprite sprite = spriteRenderer.sprite;
            image.sprite = sprite;
        }
    }
}
