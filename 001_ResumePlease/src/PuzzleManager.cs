using ResumePlease.Interview;
using ResumePlease.Interview.Level;
using UnityEngine;

// Sits on the puzzle document; reports to the current character once every piece is placed.
public class PuzzleManager : MonoBehaviour
{
    public static PuzzleManager Instance { get; private set; }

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

        LevelManager.Instance.currentInterviewCharacter.Publish(new Event_InterviewPuzzleComplete());
    }
}
