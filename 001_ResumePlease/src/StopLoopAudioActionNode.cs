/*
 * Dialog action node that calls StopLongSoundEffect on the global audio manager, ending the
 * looping sound.
 */
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using XNode;

[Node.CreateNodeMenu("Core/Action/停止循环音频")]
[Node.NodeWidth(300)]
public class StopLoopAudioActionNode : DialogSystemActionNode
{
    public override void DoAction()
    {
        SingletonGlobalBehaviour<GameAudioManager>.Instance.StopLongSoundEffect();
    }

    void Reset()
    {
        name = "停止循环音频";
    }
}
