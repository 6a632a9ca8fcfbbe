/*
 * Drives the game frame by frame on the example's arena and checks it with xUnit: walking and
 * rolling, the input mirror, the level schedule, each hazard's timing and kills, the clock, and
 * the reload after a death. The constructor gives each test a freshly built arena. A death is
 * detected when Arena.loads rises past the value saved there, because every death rebuilds the
 * scene. Time moves in 1/60 s frames through Step, Run or FramesWhile, so the time checks allow a
 * frame or two of slack.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, on the example's arena, run by the stand-in's frame loop
/// as the game runs, then the rules they rest on. The engine's state is static, so the tests run
/// one at a time.
/// </summary>
public class GameTests
{
    private GameObject player;
    private int loads;

    /// <summary>
    /// Each test starts on a freshly loaded arena, with nothing held, after its first frame.
    /// </summary>
    public GameTests()
    {
        Arena.Load();
        Arena.Hold(0f, 0f, false, false);
        PlayerLoop.Step();
        player = Find("Player")[0];
        // This is the baseline for death checks: each death reloads the scene and raises
        // Arena.loads by one.
        loads = Arena.loads;
    }

    private static GameObject[] Find(string name)
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(obj => obj.name == name).ToArray();
    }

    private static string Clock()
    {
        return Find("Timer")[0].GetComponent<TextMeshProUGUI>().text;
    }

    private static int Count(string name, string animatorBool)
    {
        return Find(name).Count(obj => obj.GetComponent<Animator>().GetBool(animatorBool));
    }

    private static int FramesWhile(Func<bool> condition)
    {
        int frames = 0;
        // Stops after 600 frames (10 s), so a condition that never turns false cannot hang the
        // test; the result is the number of frames stepped.
        for (; condition() && frames < 600; frames++)
        {
            PlayerLoop.Step();
        }
        return frames;
    }

    private void Place(GameObject target)
    {
        // Puts the player's centre on the target's, so their boxes overlap at the next trigger
        // check.
        player.transform.position = target.transform.position;
    }

    [Fact]
    public void WalkingMovesAtWalkSpeedDiagonalsNormalizedAndStopsWhenLetGo()
    {
        Animator animator = player.GetComponent<Animator>();
        Arena.Hold(1f, 1f, false, false);
        PlayerLoop.Run(1f);
        Vector2 position = player.transform.position;
        // One second of (1, 1) input is expected to cover walkSpeed 5 units in all, with x = y ≈
        // 3.54, so the input must be normalized; 0.707 is 1/√2.
        Assert.Equal(5f, position.magnitude, 0.1f);
        Assert.Equal(position.x, position.y, 0.001f);
        Assert.Equal(0.707f, animator.GetFloat("Vertical"), 0.001f);
        Assert.True(animator.GetBool("isWalking"));

        Arena.Hold(0f, 0f, false, false);
        PlayerLoop.Run(0.1f);
        position = player.transform.position;
        PlayerLoop.Run(0.1f);
        Assert.Equal(position, (Vector2)player.transform.position);
        Assert.False(animator.GetBool("isWalking"));
    }

    [Fact]
    public void RollCoversRollSpeedForItsLengthThenWaitsOutTheCooldown()
    {
        Animator animator = player.GetComponent<Animator>();
        Arena.Hold(1f, 0f, true, false);
        PlayerLoop.Step();
        Assert.True(animator.GetBool("isRolling"));
        float start = player.transform.position.x;
        int rolling = FramesWhile(() => animator.GetBool("isRolling")) + 1;
        // At 1/60 s per frame, 0.3 s is 18 frames, and 15 × 0.3 = 4.5 units is the expected
        // distance.
        Assert.Equal(0.3f, rolling * Time.deltaTime, 0.02f);
        Assert.Equal(15f * 0.3f, player.transform.position.x - start, 0.3f);

        int cooldown = FramesWhile(() => !animator.GetBool("isRolling"));
        // With Roll still held, the frames until isRolling turns on again give the cooldown: 0.5 s
        // is 30 frames.
        Assert.Equal(0.5f, cooldown * Time.deltaTime, 0.04f);
    }

    [Fact]
    public void InputManagerMirrorsMoveJumpAndRoll()
    {
        InputManager input = InputManager.Instance;
        Arena.Hold(0.5f, -1f, true, true);
        // No frame is stepped here, so InputManager is expected to update from the action
        // callbacks as soon as Hold fires them.
        Assert.Equal(new Vector2(0.5f, -1f), input.moveInput);
        Assert.True(input.jumpInput && input.rollInput);

        Arena.Hold(0f, 0f, false, false);
        Assert.Equal(Vector2.zero, input.moveInput);
        Assert.False(input.jumpInput || input.rollInput);
    }

    [Fact]
    public void Past30SecondsLevel2StartsFiveFlamesAMeteorAndAFasterVolley()
    {
        EventManager.Instance.timer = 30f;
        PlayerLoop.Step();
        PlayerLoop.Step();
        Assert.Equal(5, Count("FlameThrower", "isActive"));
        Assert.Single(Find("Meteor(Clone)"));
        Assert.Equal(5, Find("Arrow(Clone)").Length);
        Assert.Equal(7f, Find("ArrowEvent")[0].GetComponent<ArrowEvent>().arrowSpeed);
    }

    [Fact]
    public void Level3StartsAt75SecondsWithAllFlamesAndLevel4At120WithFullFasterVolleysAndTimedMeteors()
    {
        // VolleyAt reloads the arena on each call, so each count is the first volley of a fresh
        // scene: 5 arrows just below 75 s and 7 just above it.
        Assert.Equal(5, VolleyAt(74.9f));
        Assert.Equal(7, VolleyAt(75.1f));
        PlayerLoop.Step();
        Assert.Equal(8, Count("FlameThrower", "isActive"));
        Assert.Equal(7, VolleyAt(119.9f));
        Assert.Equal(8, VolleyAt(120.1f));
        Assert.Equal(9f, Find("ArrowEvent")[0].GetComponent<ArrowEvent>().arrowSpeed);
        int meteors = Find("Meteor(Clone)").Length;
        PlayerLoop.Run(0.5f);
        Assert.Equal(meteors, Find("Meteor(Clone)").Length);
    }

    /// <summary>
    /// The arrows of the first frame of a fresh arena whose EventManager is at timer.
    /// </summary>
    private static int VolleyAt(float timer)
    {
        Arena.Load();
        PlayerLoop.Step();
        EventManager.Instance.timer = timer;
        PlayerLoop.Step();
        return Find("Arrow(Clone)").Length;
    }

    [Fact]
    public void VolleysUseDistinctSpawnPointsMoveRightAndGoPast8Point5AndKillOnThePlayersRow()
    {
        ArrowEvent arrowEvent = Find("ArrowEvent")[0].GetComponent<ArrowEvent>();
        player.transform.position = new Vector3(-12f, 0f, 0f);
        int[] counts = { 4, 5, 7, 8 };
        for (int level = 1; level <= 4; level++)
        {
            GameObject[] before = Find("Arrow(Clone)");
            arrowEvent.SpawnArrow(level);
            float[] rows = Find("Arrow(Clone)").Except(before).Select(arrow => arrow.transform.position.y).ToArray();
            Assert.Equal(counts[level - 1], rows.Distinct().Count());
            // The distinct rows must equal both the level's count and the number of new arrows, so
            // no spawn row is used twice in one volley.
            Assert.Equal(rows.Length, rows.Distinct().Count());
        }
        PlayerLoop.Run(3.5f);
        // Arrows start at x -9.5 and are expected to move right at 5 units/s, reaching 8.0 after
        // 3.5 s; 0.2 s later they are past 8.5 and gone.
        Assert.All(Find("Arrow(Clone)"), arrow => Assert.Equal(-9.5f + 5f * 3.5f, arrow.transform.position.x, 0.01f));
        PlayerLoop.Run(0.2f);
        Assert.Empty(Find("Arrow(Clone)"));
        Assert.Equal(loads, Arena.loads);

        // Level 4 fills all eight rows, and y 0.5 is row 4 (4 - 3.5), so the player sits in an
        // arrow's path.
        player.transform.position = new Vector3(0f, 0.5f, 0f);
        arrowEvent.SpawnArrow(4);
        PlayerLoop.Run(2f);
        Assert.Equal(loads + 1, Arena.loads);
    }

    [Fact]
    public void FlameThrowerFiresAfterWarmUpStopsAfter4Point2AndKillsWhoEntersWhileFiring()
    {
        GameObject thrower = Find("FlameThrower")[0];
        FlameThrowerController flame = thrower.GetComponent<FlameThrowerController>();
        Animator animator = thrower.GetComponent<Animator>();
        flame.makeActive3Second();
        Place(thrower);
        // Checks at 1.15 s and 1.25 s bracket a warm-up of about 1.2 s; by 4.25 s firing has
        // stopped. The player stood on the thrower throughout and is expected to survive.
        PlayerLoop.Run(1.15f);
        Assert.False(animator.GetBool("isFire"));
        PlayerLoop.Run(0.1f);
        Assert.True(animator.GetBool("isFire"));
        PlayerLoop.Run(3f);
        Assert.False(animator.GetBool("isFire") || animator.GetBool("isActive"));
        Assert.Equal(loads, Arena.loads);

        flame.makeActive3Second();
        PlayerLoop.Run(1.3f);
        // Stepping off and back on starts a new overlap, which gets OnTriggerEnter2D while the
        // thrower is firing.
        player.transform.position = Vector3.zero;
        PlayerLoop.Step();
        Place(thrower);
        PlayerLoop.Step();
        Assert.Equal(loads + 1, Arena.loads);
    }

    [Fact]
    public void MeteorMarksItsLandingLandsRemovesTheMarkerThenItselfAndKills()
    {
        MeteorEvent meteorEvent = Find("MeteorEvent")[0].GetComponent<MeteorEvent>();
        meteorEvent.SpawnMeteor(1);
        GameObject meteor = Find("Meteor(Clone)")[0];
        Vector3 start = meteor.transform.position;
        Assert.Equal(15f, start.y, 2f);
        player.transform.position = new Vector3(-12f, 0f, 0f);
        PlayerLoop.Step();
        GameObject marker = Find("Marker(Clone)")[0];
        Assert.Equal(start.x, marker.transform.position.x);
        Assert.Equal(start.y - 16f, marker.transform.position.y, 0.001f);

        MeteorController controller = meteor.GetComponent<MeteorController>();
        FramesWhile(() => !controller.isLanded);
        // Landing is expected to destroy the marker, and a destroyed object compares equal to
        // null.
        Assert.True(marker == null);
        Assert.Equal(start.y - 16f, meteor.transform.position.y, 0.7f);
        PlayerLoop.Run(1.9f);
        Assert.False(meteor == null);
        PlayerLoop.Run(0.2f);
        Assert.True(meteor == null);
        Assert.Equal(loads, Arena.loads);

        meteorEvent.SpawnMeteor(1);
        PlayerLoop.Step();
        Vector3 falling = Find("Meteor(Clone)")[0].transform.position;
        player.transform.position = new Vector3(falling.x, falling.y - 3f, 0f);
        PlayerLoop.Run(0.5f);
        Assert.Equal(loads + 1, Arena.loads);
    }

    [Fact]
    public void SpikeArmsWhenSteppedOnResetsAfter4Point23AndKillsAfter1Point2OnIt()
    {
        // Index 1 is the middle spike at (0, -2), because Build creates the left, middle and right
        // spikes in that order.
        GameObject spike = Find("Spike")[1];
        Animator animator = spike.GetComponent<Animator>();
        Place(spike);
        PlayerLoop.Step();
        Assert.True(animator.GetBool("isActive"));
        player.transform.position = Vector3.zero;
        // Armed on the first step, the spike is expected to reset between 4.15 s and 4.25 s later.
        PlayerLoop.Run(4.15f);
        Assert.True(animator.GetBool("isActive"));
        PlayerLoop.Run(0.1f);
        Assert.False(animator.GetBool("isActive"));

        Place(spike);
        PlayerLoop.Run(1.15f);
        Assert.Equal(loads, Arena.loads);
        PlayerLoop.Run(0.1f);
        Assert.Equal(loads + 1, Arena.loads);
    }

    [Fact]
    public void ClockCountsDownFrom2Minutes()
    {
        Arena.Load();
        Assert.Equal("02:00", Clock());
        Find("Player")[0].transform.position = new Vector3(9.5f, 0f, 0f);
        PlayerLoop.Run(30.5f);
        // 120 - 30.5 = 89.5 s is expected to show as 01:29, so the display drops the part second.
        Assert.Equal("01:29", Clock());
    }

    [Fact]
    public void DeathReloadsTheSceneAndTheNewPlayerWalks()
    {
        EventManager.Instance.timer = 50f;
        SceneController.Instance.handleOnDeathLogic();
        PlayerLoop.Step();
        Assert.True(player == null);
        Assert.Equal("02:00", Clock());

        Arena.Hold(-1f, 0f, false, false);
        PlayerLoop.Run(1f);
        Assert.Equal(-5f, Find("Player")[0].transform.position.x, 0.1f);
        // The reload made a new EventManager whose timer starts from 0 again instead of 50, so
        // after 1 s it reads about 1.
        Assert.Equal(1f, EventManager.Instance.timer, 0.02f);
    }
}
