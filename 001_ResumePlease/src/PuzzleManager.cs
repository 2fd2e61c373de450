using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.Events;

// Sits on a puzzle; once every piece is placed it raises onPuzzleComplete (A02's data scene wires its task there)
// and, during an interview, reports to the current character.
public class PuzzleManager : MonoBehaviour
{
    public static PuzzleManager Instance { get; private set; }

    public UnityEvent onPuzzleComplete = new UnityEvent();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    public void CheckAllPiecesPlaced()
    {
        foreach (var piece in GetComponentsInChildren<PuzzlePieceDragHandler>(true))
        {
            if (!piece.isLocked) return;
        }

        onPuzzleComplete.Invoke();
        if (InterviewManager.HasInstance())
            LevelManager.Instance.currentInterviewCharacter?.Publish(new Event_InterviewPuzzleComplete());
    }
}
