/*
 * Each SoundMgr play call must print its clip name and leave that clip on its source: UI clip 1
 * for the button, effect clip 9 for fly death.
 */
using Xunit;

public class SoundTests
{
    [Fact]
    public void ClipsPlayOnTheirSources()
    {
        World.Start();
        SoundMgr sound = SoundMgr.Instance;
        string strOutput = World.Output(() =>
        {
            sound.Play_UIsound();
            sound.Play_MoveSound();
            sound.Play_Eftsound(SoundMgr.eEFT_SOUND.eEFT_SOUND_FLYDIED);
        });
        Assert.Equal("sound: btn\nsound: move\nsound: flydied\n", strOutput.Replace("\r", ""));
        Assert.Same(sound.UI_audioclip[1], sound.UI_Sound.clip);
        Assert.Same(sound.EFT_audioclip[9], sound.Eft_Sound.clip);
    }
}
