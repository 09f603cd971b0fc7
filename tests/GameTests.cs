/*
 * These tests start the game as Main does and feed it the same input lines through Game.Run, then
 * read positions, health, scene names and object counts from the engine, and count "sound:" lines
 * in the captured console output. The constructor runs before every test: it redirects the
 * console, resets the static player flags that outlive scenes, and calls Begin, which rebuilds the
 * tutorial and runs its first frame. Runs share static engine and console state, so test
 * parallelization is turned off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does and drives it with the example's input lines.
public class GameTests
{
    /// <summary>
    /// Holds every line the game writes; Sounds counts the exact "sound: name" lines that
    /// AudioSource.Play prints.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        (PlayerControl.playerDirection, PlayerControl.moving, PlayerControl.jumping, PlayerControl.shoot) = (Direction.Right, false, false, false);
        Game.Begin();
    }

    static void Run(params string[] lines) => Array.ForEach(lines, l => Game.Run(l));
    /// <summary>
    /// At most 500 input lines, so with "A 10" the game runs for up to 5000 frames before the check
    /// is given up.
    /// </summary>
    static void RunUntil(Func<bool> done, string line) { for (int i = 0; i < 500 && !done(); i++) Game.Run(line); }
    static Transform Player => GameObject.Find("Player").transform;
    static float Health => GameObject.Find("PlayerHealth").GetComponent<Slider>().value;
    static string Scene => SceneManager.GetActiveScene().name;
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    int Sounds(string clip) => output.ToString().Split('\n').Count(l => l == "sound: " + clip);

    /// <summary>
    /// LoadScene only marks the scene: the first frame loads it at its end, and the second runs the
    /// new scripts' Start.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Run("- 2");
    }

    [Fact]
    public void RunsByKeyboardAndComesToRest()
    {
        // 50 frames are one second at 0.02 s each.
        Run("D 50");
        Assert.InRange(Player.position.x, 2.8f, 3.1f);
        Assert.Equal((Direction.Right, 1f), (PlayerControl.playerDirection, Player.localScale.x));
        Assert.Equal(2, Sounds("run")); // at 0.02 s and again when the 0.5 s clip ends
        Run("A 20");
        Assert.Equal((Direction.Left, -1f), (PlayerControl.playerDirection, Player.localScale.x));
        Assert.InRange(Player.position.x, 1.6f, 1.9f);
        // Ground friction takes 0.4 × 9.81 × 0.02 ≈ 0.078 off the speed per grounded frame, so a
        // speed of 3 stops in about 39 frames, within these 50.
        Run("- 50");
        var x = Player.position.x;
        Run("- 10");
        Assert.Equal(x, Player.position.x);
    }

    [Fact]
    public void JumpsFromTheGroundOnly()
    {
        Run("W 1", "- 10");
        Assert.InRange(Player.position.y, 1.5f, 3);
        // The second W comes while the player is still in the air and gives no jump sound.
        Run("W 1", "- 100");
        Assert.Equal(1, Sounds("jump"));
        // At rest, the player's centre is half its 1.6 height above the ground tops at y 0.
        Assert.Equal(0.8f, Player.position.y, 3);
        Run("W 1", "- 1");
        Assert.Equal(2, Sounds("jump"));
        Run("- 100", "A+W 1", "A 18", "A+W 1", "- 1"); // in mid-air over the gap, where the ray finds no ground
        Assert.Equal(3, Sounds("jump"));
    }

    [Fact]
    public void ShootsOncePerSecondAndBulletsLastTwoSeconds()
    {
        Run("W 1", "- 10", "Space 1", "- 1"); // high enough to fly over the chest
        var bullet = GameObject.Find("Bullet(Clone)");
        // "hit" is the shot's sound (see the clip test below).
        Assert.Equal(1, Sounds("hit"));
        // The second Space comes well under a second after the first, so no second bullet appears.
        Run("- 5", "Space 1", "- 30");
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.True(bullet.transform.position.x > 5);
        // Counting the shot's frame, the checks fall 97 frames (1.94 s) and then 107 frames (2.14
        // s) later, on either side of the 2 s lifetime.
        Run("- 60");
        Assert.True(bullet);
        Run("- 10");
        Assert.False(bullet);
    }

    [Fact]
    public void VoiceCommandsDriveThePlayer()
    {
        var heard = GameObject.Find("SpeechHandler").GetComponent<Text>();
        var body = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        Assert.Equal("...", heard.text);
        // A phrase with an extra word moves nothing.
        Run("say move stop now", "- 10");
        Assert.Equal(0f, Player.position.x);
        Run("say move forward", "- 10");
        Assert.Equal(("move forward", Direction.Right), (heard.text, PlayerControl.playerDirection));
        Assert.InRange(body.velocity.x, 2.9f, 3f); // still running ten frames later
        // Both phrases are handled before the 50 frames, so "stop" ends the run that "move back"
        // started.
        Run("say move back", "say stop", "- 50");
        Assert.Equal((Direction.Left, 0f), (PlayerControl.playerDirection, body.velocity.x));
        Run("say turn around", "say jump", "say shoot", "- 5", "say jump"); // the second jump in mid-air
        Assert.Equal(Direction.Right, PlayerControl.playerDirection);
        Assert.Equal((1, 1), (Sounds("jump"), Count("Bullet(Clone)")));
        Run("say hello there");
        // An unknown phrase changes only the shown text: no turn, jump or shot.
        Assert.Equal(("hello there", Direction.Right, 1, 1), (heard.text, PlayerControl.playerDirection, Sounds("jump"), Sounds("hit")));
        Load("level 1"); // the tutorial's recognizer has stopped and does not turn the player a second time
        Run("say turn around");
        Assert.Equal(Direction.Left, PlayerControl.playerDirection);
    }

    [Fact]
    public void InterpretHeedsWordOrderAndForgetsEachPhrase()
    {
        // Only the first phrase turns the player; the swapped word orders do nothing.
        Run("say turn around", "say forward move", "say around turn");
        Assert.Equal(Direction.Left, PlayerControl.playerDirection);
        Run("say turn around");
        Assert.Equal(Direction.Right, PlayerControl.playerDirection);
        // The 60 frames (1.2 s) between the two phrases are more than the one-second wait between
        // shots.
        Run("say shoot", "- 60", "say shoot");
        Assert.Equal(2, Sounds("hit"));
    }

    [Fact]
    public void MacePatrolsTurnsAndDiesFromThreeBullets()
    {
        var mace = GameObject.Find("Mace");
        var m = mace.GetComponent<EnemyMaceLive>();
        // 160 frames is 3.2 s of patrol, long enough for the mace to reach a ground edge and turn,
        // which mirrors its health bar.
        Run("- 160");
        Assert.False(m.movingRight);
        Assert.Equal(-1f, m.healthSlider.transform.localScale.x);
        // The mace starts left of the player, so the player turns left before each shot; each
        // bullet costs the mace 1 of its 3 health.
        Run("A 1", "Space 1", "- 60");
        Assert.Equal(2f, m.healthSlider.value);
        Run("Space 1", "- 60");
        Assert.True(mace);
        Run("Space 1", "- 60");
        Assert.False(mace);
    }

    [Fact]
    public void MaceHurtsAndKnocksBackUntilGameOverThenTutorial()
    {
        var body = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        RunUntil(() => Health < 10, "A 1");
        // Knockback from the mace pushes the player right, away from it.
        Assert.True(body.velocity.x > 0);
        RunUntil(() => Scene != "tutorial", "A 10");
        Assert.Equal("game over", Scene);
        // The game over scene hands back to the tutorial within these 160 frames, with full
        // health.
        Run("- 160");
        Assert.Equal(("tutorial", 10f), (Scene, Health));
    }

    [Fact]
    public void BossHurtsWithoutKnockback()
    {
        Load("level 2");
        var body = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        RunUntil(() => Health < 10, "A 1");
        // One hit from the boss costs 1 health, and the player's x velocity stays at or below
        // zero.
        Assert.Equal(9f, Health);
        Assert.True(body.velocity.x <= 0);
    }

    [Fact]
    public void ChestsLeadOnAndLeavingQuits()
    {
        // The chest at x 8 in the tutorial leads to level 1, its chest at x 3 to level 2, and the
        // LeaveGameObject at x 8 in level 2 sets Game.quit.
        RunUntil(() => Scene != "tutorial", "D 10");
        Assert.Equal("level 1", Scene);
        RunUntil(() => Scene != "level 1", "D 10");
        Assert.Equal("level 2", Scene);
        Run("D 200");
        Assert.True(Game.quit);
    }

    [Fact]
    public void SpawnerDropsThreeMacesEverySpawnRate()
    {
        Load("level 1");
        var maces = Engine.Objects.Where(o => o.name == "Mace(Clone)").ToList();
        // Three maces come in the two frames that Load runs, each placed between x -45 and 27.
        Assert.Equal(3, maces.Count);
        Assert.All(maces, g => Assert.InRange(g.transform.position.x, -45f, 27f));
        // Instantiate points each copy's fields at its own children, not at the prefab's.
        Assert.All(maces, g => Assert.Same(g.transform, g.GetComponent<EnemyMaceLive>().groundDetection.parent));
        Assert.All(maces, g => Assert.Same(g.transform, g.GetComponent<EnemyMaceLive>().healthSlider.transform.parent));
        // 155 frames (3.1 s) later a second group of three has come.
        Run("- 155");
        Assert.Equal(6, Count("Mace(Clone)"));
    }

    [Fact]
    public void BossPatrolsAndTakesHundredths()
    {
        Load("level 2");
        var boss = GameObject.Find("MaceBoss").transform;
        Run("A 1", "Space 1", "- 100");
        // A bullet lowers the boss from 2 by 0.01, and the health bar's x scale follows the value.
        Assert.Equal(1.99f, EnemyBoss.getHealth(), 3);
        Assert.Equal(1.99f, GameObject.Find("BossHealthBar").transform.localScale.x, 3);
        Run("- 250");
        // The boss turns by setting a y angle of -180, which the transform takes as facing left.
        Assert.Equal(-180f, boss.eulerAngles.y);
    }

    [Fact]
    public void BossDiesAtZero()
    {
        Load("level 2");
        var boss = GameObject.Find("MaceBoss").GetComponent<EnemyBoss>();
        // TakeDamage(100) lowers the boss by 1, as one bullet's damage lowers it by 0.01 above.
        boss.TakeDamage(100);
        Assert.Equal(1f, EnemyBoss.getHealth());
        Run("- 1");
        Assert.True(boss);
        boss.TakeDamage(100);
        // The second call brings health to 0, and the boss is gone after the next frame.
        Run("- 1");
        Assert.False(boss);
    }

    [Fact]
    public void HealDamageOnlyBelowMaximum()
    {
        var mace = GameObject.Find("Mace").GetComponent<EnemyMaceLive>();
        mace.HealDamage(1);
        Assert.Equal(3f, mace.getHealth());
        mace.TakeDamage(2);
        // From 3, damage 2 leaves 1 and healing 1 gives 2; at full health healing changes nothing.
        mace.HealDamage(1);
        Assert.Equal(2f, mace.getHealth());
        Load("level 2");
        var boss = GameObject.Find("MaceBoss").GetComponent<EnemyBoss>();
        boss.HealDamage(50);
        Assert.Equal(2f, EnemyBoss.getHealth());
        boss.TakeDamage(100);
        // Damage 100 leaves 1, and healing 50 adds 0.5.
        boss.HealDamage(50);
        Assert.Equal(1.5f, EnemyBoss.getHealth(), 3);
    }

    [Fact]
    public void SawsFlyTheThrowDirectionAndBreak()
    {
        Load("level 2");
        var thrown = GameObject.Find("Saw(Clone)"); // the upper one: the lower one broke on the ground at once
        Assert.Equal(1.8f, thrown.transform.position.y, 3);
        Assert.Equal(0.2f, GameObject.Find("Blood(Clone)").transform.position.y, 3);
        var x = thrown.transform.position.x;
        Run("- 25");
        // 25 frames are 0.5 s, so a 2-unit move means 4 units a second.
        Assert.Equal(x + 2, thrown.transform.position.x, 2);
        Run("- 700"); // the boss has turned and thrown to the left: this saw flies on to the right
        Assert.False(saw.right);
        // 725 frames in all are 14.5 s, which at 4 units a second is 58.
        Assert.Equal(x + 58, thrown.transform.position.x, 1);
        // A saw placed left of the player at its centre height is in the path of the bullet fired
        // after turning left, and is gone 20 frames later.
        thrown = UnityEngine.Object.Instantiate(Game.saw, new Vector2(-3, 0.8f), Quaternion.identity);
        Run("A 1", "Space 1", "- 20");
        Assert.False(thrown);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        Run("D 20", "W 1", "- 10");
        var camera = GameObject.Find("Main Camera").transform.localPosition;
        Assert.InRange(camera.x - Player.position.x, -0.1f, 0.1f);
        Assert.InRange(camera.y - Player.position.y, -0.2f, 0.2f);
        // The camera stays one unit behind the scene on z while keeping to the player in x and y.
        Assert.Equal(-1f, camera.z);
    }

    [Fact]
    public void GrassCliffMirrorsEveryTenSeconds()
    {
        var cliff = GameObject.Find("GrassCliff").transform;
        Run("- 1");
        // The cliff starts at y 3 and is mirrored to -3 in the first frame; it only returns to 3
        // between the second and third checks, around the ten-second mark.
        Assert.Equal(-3f, cliff.position.y);
        Run("- 495");
        Assert.Equal(-3f, cliff.position.y);
        Run("- 10");
        Assert.Equal(3f, cliff.position.y);
    }

    [Fact]
    public void BloodGoesAfterTwoSeconds()
    {
        // The bullet hits the mace to the left and leaves blood; the blood stays about two seconds
        // from then.
        Run("A 1", "Space 1", "- 35");
        var blood = GameObject.Find("Blood(Clone)");
        Assert.True(blood);
        Run("- 85");
        Assert.True(blood);
        Run("- 15");
        Assert.False(blood);
    }

    [Fact]
    public void ClipsLoadByNameAndOtherNamesPlayNothing()
    {
        // Each clip's length comes from its WAV file's size and header.
        Assert.Equal(("jump", 0.3f, "hit", 0.2f, "run", 0.5f), (soundmanager.jumpsound.name, soundmanager.jumpsound.length,
            soundmanager.shootsound.name, soundmanager.shootsound.length, soundmanager.runsound.name, soundmanager.runsound.length));
        soundmanager.playsound("jump");
        // An unknown clip name plays nothing, so only the jump writes a sound line.
        soundmanager.playsound("boom");
        Assert.Equal(1, output.ToString().Split('\n').Count(l => l.StartsWith("sound:")));
    }
}
