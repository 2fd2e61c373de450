using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 拼图：子物体里的所有PuzzlePieceDragHandler都锁定到位后触发onPuzzleComplete
/// </summary>
public class PuzzleManager : MonoBehaviour
{
    public static PuzzleManager Instance { get; private set; }

    public UnityEvent onPuzzleComplete = new UnityEvent();

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void CheckAllPiecesPlaced()
    {
        foreach (var piece in GetComponentsInChildren<PuzzlePieceDragHandler>(true))
        {
            if (!piece.isLocked)
            {
                return;
            }
        }

        onPuzzleComplete.Invoke();
    }
}
