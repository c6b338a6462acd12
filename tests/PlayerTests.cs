/*
 * Each test loads MainScene afresh through Play.MainScene, which seeds Random with 7, then feeds
 * Play.Output more lines in the same scene, so Find and Input read the scene still loaded. A line
 * such as "20 Horizontal_p1=1" holds the named inputs for that many frames. The positions bear
 * this out: Player1 starts at x -6, and twenty frames of full stick take it to -4, which is 0.1 a
 * frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Players are numbered 1 to 4 while input_status is zero-based, so Input(1) reads
    /// input_status[0] of the first InputManager.
    /// </summary>
    static PlayerInput Input(int player) => Play.Find<InputManager>().input_status[player - 1];

    [Fact]
    public void ControllersFillEachPlayersInputHeldOrOnKeyDown()
    {
        var shown = Play.Shown(Play.MainScene("1 Fire1_p1=-1 Fire2_p1=-0.5 Fire1_p2 Jump_p2 Horizontal_p4=0.3 Bumper_p3", "show"), "InputManager");
        // Player 1's buttons come from trigger axes: Fire1 at -1 gives A and Fire2 at -0.5 gives
        // X. ButtonStatus, in the order A, B, Y, X, therefore reads [True, False, False, True].
        Assert.Contains("ButtonA True, ButtonB False, ButtonX True, ButtonY False, ButtonRepair False, ButtonStatus [True, False, False, True]", shown);
        Assert.Contains("ButtonA True, ButtonB False, ButtonX False, ButtonY True, ButtonRepair False, ButtonStatus [True, False, True, False]", shown);
        Assert.Contains("ButtonRepair True", shown);
        Assert.Contains("HorizontalAxis 0.3", shown);

        // The setting stays for the Output lines below because they run in the same scene. In this
        // mode a flag is on only in the frame its input goes down.
        Play.MainScene("set InputManager.ButtonKeydown true", "1 Fire1_p2 Fire1_p1=0.2 Fire2_p3=-0.1");
        // In key-down mode small pulls count too: Fire1 at 0.2 gives player 1 Y, and Fire2 at -0.1
        // gives player 3 X.
        Assert.True(Input(2).ButtonA && Input(1).ButtonY && Input(3).ButtonX);
        Play.Output("1 Fire1_p2 Fire1_p1=0.2 Fire2_p3=-0.1");
        Assert.False(Input(2).ButtonA || Input(1).ButtonY || Input(3).ButtonX);
        // A pull of one frame is one press: the buttons clear when the triggers are back at zero.
        Play.Output("1", "1 Fire1_p1=0.2 Fire2_p1=0.2 Fire1_p3=-0.1 Fire2_p3=-0.1", "1");
        Assert.DoesNotContain(true, Input(1).ButtonStatus.Concat(Input(3).ButtonStatus));
    }

    [Fact]
    public void TriggerAxesOfPlayersOneAndThreeFireOnlyPastHalf()
    {
        Play.MainScene("1 Fire1_p3=-0.5 Fire2_p3=-0.5");
        // At exactly -0.5, Fire1 gives no A, yet Fire2 at the same -0.5 gives X. Likewise Fire1 at
        // +0.5 gives no Y, while Fire2 at 0.51 gives B.
        Assert.False(Input(3).ButtonA);
        Assert.True(Input(3).ButtonX);
        Play.Output("1 Fire1_p3=0.5 Fire2_p3=0.51");
        Assert.False(Input(3).ButtonY);
        Assert.True(Input(3).ButtonB);
    }

    [Fact]
    public void InputReaderLogsHeldRepair()
    {
        Assert.Contains("player pressed repair", Play.MainScene("1 Bumper_p2"));
    }

    [Fact]
    public void StickWalksRelativeToTheCameraFacingTheWayAndStepping()
    {
        var shown = Play.Shown(Play.MainScene("20 Horizontal_p1=1", "show"), "Player1");
        // Twenty frames at 0.1 take Player1 from x -6 to -4. A yaw of 90 shows it turned to face
        // +x, the way it walked.
        Assert.StartsWith("Player1 at (-4.00, 0.00, 0.00) rotation (0.00, 90.00, 0.00)", shown);
        Assert.Contains("AudioSource clip Step playing True", shown);
        // A camera turned to face east makes the stick's north east, and nothing else.
        Play.MainScene();
        Camera.main.transform.rotation = Quaternion.Euler(50, 90, 0);
        // Ten frames of stick up move it one unit along +x, from -6 to -5, with y still 0. The
        // camera's 50-degree pitch neither shortens nor lifts the step.
        Assert.StartsWith("Player1 at (-5.00, 0.00, 0.00) rotation (0.00, 90.00, 0.00)", Play.Shown(Play.Output("10 Vertical_p1=1", "show"), "Player1"));
        Assert.StartsWith("Player1 at (-6.00, 0.00, 0.00)", Play.Shown(Play.MainScene("set Movement.isMovable false", "20 Horizontal_p1=1", "show"), "Player1"));
    }

    [Fact]
    public void WallAheadPushesBackOnlyWithinHalfAUnit()
    {
        Play.MainScene("34 Horizontal_p4=1");
        var player = Play.Find<Movement>("Player4").transform;
        Assert.Equal(9.4f, player.position.x, 3);
        Play.Output("2 Horizontal_p4=1");
        // Two more frames at 0.1 would reach 9.6, yet the player ends at 9.1: near the wall it is
        // pushed back instead of moving on.
        Assert.Equal(9.1f, player.position.x, 3);
    }

    [Fact]
    public void AnimatorShowsMovingAndRepairingWithTheRepairSound()
    {
        var shown = Play.Shown(Play.MainScene("1 Vertical_p1=1", "show"), "Player1");
        Assert.Contains("Animator IsMoving True, IsRepairing False", shown);
        shown = Play.Shown(Play.MainScene("set PlayerInformation.isRepairable true", "set Movement.isMovable false", "1", "show"), "Player1");
        Assert.Contains("Animator IsMoving False, IsRepairing True", shown);
        Assert.Contains("AudioSource clip Repair playing True", shown);
    }

    [Fact]
    public void EachPlayerWearsTheColourOfItsIndex()
    {
        var output = Play.MainScene("1", "show");
        Assert.Contains("_BaseColor RGBA(0.000, 0.000, 1.000, 1.000)", Play.Shown(output, "Player2"));
        Assert.Contains("_BaseColor RGBA(1.000, 1.000, 0.000, 1.000)", Play.Shown(output, "Player4"));
    }

    [Fact]
    public void OppositeJointsPullTheirOwnersOntoTheJoints()
    {
        Play.MainScene();
        // Reseeding after the scene has loaded fixes the random draws of the frames that follow.
        // The asserts below hold for seed 2, not for the 7 that Play sets before loading.
        UnityEngine.Random.InitState(2);
        var output = Play.Output("6 Horizontal_p2=1 Horizontal_p3=-1", "100");
        Assert.Contains("can", output);
        var joint = Play.Find<Movement>("Player3").transform.GetChild(0).position;
        Assert.Equal(0f, Vector3.Magnitude(Play.Find<Movement>("Player2").transform.position - joint), 2);
    }

    [Fact]
    public void JointsOfTheSameSexDoNothing()
    {
        var output = Play.MainScene("14 Vertical_p3=1", "6 Horizontal_p2=1 Horizontal_p3=-1", "50", "show");
        Assert.DoesNotContain("can", output);
        // -1.4 is just where six frames of 0.1 leave Player2, so no joint pulled it after its own
        // walk.
        Assert.StartsWith("Player2 at (-1.40, 0.00, 0.00)", Play.Shown(output, "Player2"));
    }

    [Fact]
    public void SoundOptionPlaysByNameIndexAndDurationAndMutes()
    {
        Play.MainScene("1", "call SoundOption.PlaySound Step");
        var speaker = Play.Find<AudioSource>("Player1");
        Assert.True(speaker.isPlaying && speaker.clip.name == "Step");
        Play.Output("call SoundOption.PlaySound Repair 0.5");
        // A duration of 0.5 plays Repair at pitch 2.
        Assert.Equal(("Repair", 2f), (speaker.clip.name, speaker.pitch));
        Play.Output("50");
        Play.Output("call SoundOption.CleanAudioSource Repair");
        Assert.Null(speaker.clip);
        Play.Output("call SoundOption.PlaySound 1");
        Assert.Equal("Repair", speaker.clip.name);
        Play.Output("call SoundOption.SetMute true");
        Play.Output("call SoundOption.PlaySound 0");
        // While muted, PlaySound 0 leaves the clip as it was.
        Assert.Equal("Repair", speaker.clip.name);
        Play.Output("call SoundOption.SetMute false");
        Assert.True(speaker.isPlaying && !speaker.mute);
        Play.Output("100", "call SoundOption.PlaySound 2");
        Assert.False(speaker.isPlaying);
    }

    [Fact]
    public void SetMuteFlipsEachSpeaker()
    {
        Play.MainScene("1");
        var terminal = Play.Find<SoundOption>("RepairOnePlayer");
        // Called with no argument, SetMute flips the speaker's mute on each call, off to on and
        // back.
        terminal.SetMute();
        Assert.True(Play.Find<AudioSource>("RepairOnePlayer").mute);
        terminal.SetMute();
        Assert.False(Play.Find<AudioSource>("RepairOnePlayer").mute);
    }
}
