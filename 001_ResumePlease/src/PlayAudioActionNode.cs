/*
 * Dialog action node that plays a sound by tag. With loop set it uses the long sound effect, which
 * StopLoopAudioActionNode's StopLongSoundEffect call ends.
 */
using GardeRen4unity;
using GardeRen4unity.DialogSystem;
using XNode;

[Node.CreateNodeMenu("Core/Action/播放音频")]
[Node.NodeWidth(300)]
public class PlayAudioActionNode : DialogSystemActionNode
{
    public AudioTagEnum audioTag;
    public bool loop;

    public override void DoAction()
    {
        if (loop)
        {
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlayLongSoundEffect(audioTag);
        }
        else
        {
            SingletonGlobalBehaviour<GameAudioManager>.Instance.PlaySoundEffect(audioTag);
        }
    }

    void Reset()
    {
        name = "播放音频";
    }
}
