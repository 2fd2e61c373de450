/*
 * Plays a looping 20-step jitter on five transforms, one step every 0.1 seconds in a coroutine.
 * Start records each transform's world position. Each step, the loop increments a shared frame
 * counter and runs one switch per transform that either adds a fixed offset or snaps back to the
 * recorded position. The snaps at steps 3 and 19 stop offsets from building up across cycles, and
 * a full cycle takes about 2 seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 프레임 단위로 이동하는 애니메이션. (Update 사용 X, Start에서 Coroutine으로 처리)
/// </summary>
public class CarriageAnimation : MonoBehaviour
{
    /// <summary>
    /// All five must be assigned before Start runs, since Start reads each position with no null
    /// check.
    /// </summary>
    public Transform carriage;
    public Transform hangerL;
    public Transform hangerM;
    public Transform hangerR;
    public Transform npc;

    private Vector3 carriageOriginalPos;
    private Vector3 hangerLOriginalPos;
    private Vector3 hangerMOriginalPos;
    private Vector3 hangerROriginalPos;
    private Vector3 npcOriginalPos;

    /// <summary>
    /// Shared by all five switches. It is incremented before them, so they see 1 through 19, and 0
    /// on the step where it wraps.
    /// </summary>
    private int frame = 0; // 현재 프레임
    /// <summary>
    /// Private and not serialized, so the timing can't be changed from the Inspector; 20 steps at
    /// 0.1 s is about 2 s per cycle.
    /// </summary>
    private float frameDuration = 0.1f; // 프레임 간 시간 간격(초)

    private void Start()
    {
        // 오브젝트의 원래 위치 저장
        carriageOriginalPos = carriage.position;
        hangerLOriginalPos = hangerL.position;
        hangerMOriginalPos = hangerM.position;
        hangerROriginalPos = hangerR.position;
        npcOriginalPos = npc.position;

        // Coroutine을 시작하여 프레임 단위로 이동 처리
        StartCoroutine(AnimationLoop());
    }

    private IEnumerator AnimationLoop()
    {
        while (true)
        {
            frame++;

            // 각 오브젝트의 이동 로직 처리
            switch (frame)
            {
                case 1:
                    // 아무 이동 없음
                    break;

                case 2:
                    // Steps 2 and 3 make a one-step shake: the offset is applied once, and the
                    // next step snaps back to the recorded position.
                    carriage.position += new Vector3(8f, -8f, 0f);
                    break;
                case 3:
                    carriage.position = carriageOriginalPos; // Frame 3에서 다시 원래 위치로 돌아옴
                    break;
                case 4:
                    // From step 4 to step 18 the carriage rests 8 units below its start, since the
                    // moves at steps 8 and 9 cancel out.
                    carriage.position += new Vector3(0f, -8f, 0f);
                    break;
                case 5:
                case 6:
                case 7:
                    break; // 이동 없음
                case 8:
                    carriage.position += new Vector3(8f, 0f, 0f);
                    break;
                case 9:
                    carriage.position += new Vector3(-8f, 0f, 0f);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                    break; // 이동 없음
                case 19:
                    carriage.position = carriageOriginalPos;
                    break;
                case 20:
                    // Step 20 sets the counter to 0 before the later switches run. None of them
                    // has a case 0, so nothing else moves on this step, and the next pass is step
                    // 1.
                    frame = 0;  // 다시 Frame 1로
                    break;
            }

            // hangerL sits 8 right and 8 down from its start from step 4 on, because its -4 and +4
            // at steps 8 and 9 cancel.
            switch (frame)
            {
                case 1:
                    break; // 이동 없음

                case 2:
                    hangerL.position += new Vector3(4f, -4f, 0f);
                    break;
                case 3:
                    hangerL.position = hangerLOriginalPos; // 원래 위치로 돌아옴
                    break;
                case 4:
                    hangerL.position += new Vector3(8f, -8f, 0f);
                    break;
                case 5:
                case 6:
                case 7:
                    break; // 이동 없음
                case 8:
                    hangerL.position += new Vector3(-4f, 0f, 0f);
                    break;
                case 9:
                    hangerL.position += new Vector3(4f, 0f, 0f);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                    break; // 이동 없음
                case 19:
                    hangerL.position = hangerLOriginalPos;
                    break;
            }

            // Step 9 is grouped with the no-move cases here, so hangerM keeps its step-8 shift. It
            // sits 4 left and 12 down from step 4 to step 7, then only 12 down until the reset at
            // step 19.
            switch (frame)
            {
                case 1:
                case 9:
                    break; // 이동 없음

                case 2:
                    hangerM.position += new Vector3(4f, -4f, 0f);
                    break;
                case 3:
                    hangerM.position = hangerMOriginalPos; // 원래 위치로 돌아옴
                    break;
                case 4:
                    hangerM.position += new Vector3(-4f, -12f, 0f);
                    break;
                case 5:
                case 6:
                case 7:
                    break; // 이동 없음
                case 8:
                    hangerM.position += new Vector3(4f, 0f, 0f);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                    break; // 이동 없음
                case 19:
                    hangerM.position = hangerMOriginalPos;
                    break;
            }

            // hangerR ends step 4 four units below its start. At step 8 it moves 4 right and 4
            // more down, and step 9 returns it to the step-4 spot.
            switch (frame)
            {
                case 1:
                    break; // 이동 없음

                case 2:
                    hangerR.position += new Vector3(4f, -8f, 0f);
                    break;
                case 3:
                    hangerR.position = hangerROriginalPos; // 원래 위치로 돌아옴
                    break;
                case 4:
                    hangerR.position += new Vector3(0f, -4f, 0f);
                    break;
                case 5:
                case 6:
                case 7:
                    break; // 이동 없음
                case 8:
                    hangerR.position += new Vector3(4f, -4f, 0f);
                    break;
                case 9:
                    hangerR.position += new Vector3(-4f, 4f, 0f);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                    break; // 이동 없음
                case 19:
                    hangerR.position = hangerROriginalPos;
                    break;
            }

            // The npc sits 4 units right of its start from step 4 on, with a one-step nudge up and
            // right at step 8 that step 9 undoes.
            switch (frame)
            {
                case 1:
                    break; // 이동 없음

                case 2:
                    npc.position += new Vector3(8f, 4f, 0f);
                    break;
                case 3:
                    npc.position = npcOriginalPos; // 원래 위치로 돌아옴
                    break;
                case 4:
                    npc.position += new Vector3(4f, 0f, 0f);
                    break;
                case 5:
                case 6:
                case 7:
                    break; // 이동 없음
                case 8:
                    npc.position += new Vector3(4f, 4f, 0f);
                    break;
                case 9:
                    npc.position += new Vector3(-4f, -4f, 0f);
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                    break; // 이동 없음
                case 19:
                    npc.position = npcOriginalPos;
                    break;
            }

            // WaitForSeconds uses scaled time, so the loop slows or stops with Time.timeScale.
            yield return new WaitForSeconds(frameDuration);
        }
    }
}
