/*
 * Static helpers for UI animation: DOTween sequences that blink a Graphic's alpha, coroutines that
 * show one GameObject of an array at a time, and anchored-position tweens that restart themselves
 * after a delay. The blink helpers clear earlier tweens on the graphic and return the new sequence
 * so the caller can stop it. The list helpers need a MonoBehaviour to host their coroutine, and
 * the looping one reuses the single-pass coroutine. The movement helpers schedule their next cycle
 * from completion callbacks and return nothing.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class UIAnimationAPI
{
    public static Sequence DoBlinkLoop(Graphic graphic, float endValue, float durationPerLoop) {
        // Removes tweens targeting this graphic so an earlier blink doesn't keep changing its
        // alpha alongside the new one.
        DOTween.Kill(graphic);

        var seq = DOTween.Sequence();
        // Example: endValue 0.2 and durationPerLoop 2 fade to 0.2 over 1s, then back to full alpha
        // over 1s.
        seq.Append(graphic.DOFade(endValue, durationPerLoop / 2));  // 前半区间的动画
        seq.Append(graphic.DOFade(1, durationPerLoop / 2));  // 后半区间的动画
        // With -1 the sequence repeats until the returned Sequence is killed.
        seq.SetLoops(-1);  // 设置无限循环
        seq.Play();

        return seq;
    }

    public static Sequence DoBlinkOnce(Graphic graphic, float endValue, float duration) {
        DOTween.Kill(graphic);

        var seq = DOTween.Sequence();
        // Order is reversed from the loop version: it reaches full alpha first and ends at
        // endValue.
        seq.Append(graphic.DOFade(1, duration / 2));  // 前半区间的动画
        seq.Append(graphic.DOFade(endValue, duration / 2));  // 后半区间的动画
        seq.Play();

        return seq;
    }

    // 每动画interval秒
    public static void AnimateGameObjectListOnce(MonoBehaviour context, GameObject[] gameObjects, float interval) {
        context.StartCoroutine(AnimateGameObjectListOnceCoroutine(gameObjects, interval));
    }

    private static IEnumerator AnimateGameObjectListOnceCoroutine(GameObject[] gameObjects, float interval)
    {
        if (gameObjects.Length == 0)
        {
            Debug.Log("No GameObjects to animate. Exiting coroutine.");
            yield break;
        }

        // Each step hides the whole array, then shows one object, so only one is visible at a
        // time; the last object stays visible afterwards.
        foreach (var go in gameObjects)
        {
            // 关闭所有GameObject
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }

            // 开启当前GameObject
            go.SetActive(true);

            // 等待指定时间
            yield return new WaitForSeconds(interval);
        }
    }

    // 每 nextAnimationInterval 秒动画一次
    public static void AnimateGameObjectListLoop(MonoBehaviour context, GameObject[] gameObjects, float interval, float nextAnimationInterval) {
        context.StartCoroutine(AnimateGameObjectListLoopCoroutine(gameObjects, interval, nextAnimationInterval));
    }

    private static IEnumerator AnimateGameObjectListLoopCoroutine(GameObject[] gameObjects, float interval, float nextAnimationInterval) {
        if (gameObjects.Length == 0)
        {
            Debug.Log("No GameObjects to animate. Exiting coroutine.");
            yield break;
        }
        // One cycle lasts Length × interval + nextAnimationInterval, e.g. 3 objects, 0.5 and 2
        // give 3.5s.
        while (true) {
            // 动画一次
            yield return AnimateGameObjectListOnceCoroutine(gameObjects, interval);
            // 等待指定时间
            yield return new WaitForSeconds(nextAnimationInterval);
        }
    }

    public static void AnimateUIObjectLoopFromLeftToRight(RectTransform uiObject, Vector2 startPos, Vector2 endPos, float duration, float restartDelay)
    {
        uiObject.DOAnchorPos(endPos, duration)
            .SetEase(Ease.Linear)
            .OnComplete(() => {
                // Jumps back without tweening, so the object waits at startPos during
                // restartDelay.
                uiObject.anchoredPosition = startPos;
                // 添加延迟重启动画
                DOVirtual.DelayedCall(restartDelay, () => AnimateUIObjectLoopFromLeftToRight(uiObject, startPos, endPos, duration, restartDelay));
            });
    }

    public static void AnimateUIObjectBackAndForth(RectTransform uiObject, Vector2 startPos, Vector2 endPos, float duration, float restartDelay) {
        uiObject.DOAnchorPos(endPos, duration)
            .SetEase(Ease.Linear)
            .OnComplete(() => {
                uiObject.DOAnchorPos(startPos, duration)
                    .SetEase(Ease.Linear)
                    .OnComplete(() => {
                        // 添加延迟重启动画
                        DOVirtual.DelayedCall(restartDelay, () => AnimateUIObjectBackAndForth(uiObject, startPos, endPos, duration, restartDelay));
                    });
            });
    }
}
