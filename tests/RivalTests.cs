/*
 * Tests that drive the rival enemy, the throne, the last blocks and objects, the credits and the
 * elevator through a stepped scene, then check positions, velocities, animator flags, collider
 * states and text at set times. Each test builds its objects with the SceneTest helpers and steps
 * the engine once. It then fires trigger or collision events and advances time before asserting.
 * The rival tests share Rival and StartRun, so every rival scenario begins from the same wiring
 * and the same start sequence.
 */
using System.Linq;
using Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RivalTests : SceneTest
{
    /// <summary>The rival, with the throne, start point and last bound that its Start takes.</summary>
    static EnemyController Rival()
    {
        GameObject enemy = Make("Enemy");
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        Box(enemy);
        var rival = enemy.AddComponent<EnemyController>();
        rival.throne = Add<ThroneController>("throne").gameObject;
        rival.start_point = Make("start_point", -3, 0);
        rival.last_bound = Add<LastBoundController>("last_bound").gameObject;
        Add<StartBlockController>("start_block");
        Engine.Step();
        return rival;
    }

    /// <summary>The Player on the start block; the rival reaches its last point half a second later.</summary>
    static void StartRun(EnemyController rival)
    {
        Trigger("Enter", Find<StartBlockController>("start_block"), Make("Player"));
        Engine.Run(0.5f);
        Trigger("Enter", rival, Make("last_point", tag: "last_point"));
    }

    [Fact]
    public void RivalIdlesThroughRandomRunsStaysAndTurns()
    {
        EnemyController rival = Rival();
        // Positions and facings are sampled on each of 600 steps, so the idle behaviour can be
        // judged over many frames rather than at one moment.
        var xs = new float[600];
        var facings = new float[600];
        for (int i = 0; i < 600; i++)
        {
            Engine.Step();
            xs[i] = rival.transform.position.x;
            facings[i] = rival.transform.localScale.x;
        }
        // More than 20 distinct x values means the rival moved, and the Zip check below means at
        // least one step left x unchanged, so it both wanders and pauses.
        Assert.True(xs.Distinct().Count() > 20);
        Assert.Contains(xs.Zip(xs.Skip(1), (a, b) => a == b), still => still);
        // Exactly two facing values shows that the scale sign flipped at least once during idling
        // and never took a third value.
        Assert.Equal(2, facings.Distinct().Count());
    }

    [Fact]
    public void PlayerOnTheStartBlockSendsTheRivalToItsLastPointThenOnItsRoute()
    {
        EnemyController rival = Rival();
        // A vertical_bound flips a right-facing rival, as the final assertion of this test shows,
        // so the rival always faces left before the run starts.
        if (rival.transform.localScale.x > 0)
        {
            Trigger("Enter", rival, Make("vertical_bound"));
        }
        float x = rival.transform.position.x;
        StartRun(rival);
        Assert.True(rival.transform.position.x < x);
        // At 1.1 seconds after reaching the last point the rival is charging and facing right. For
        // the next second it holds x with zero vertical speed, and in the second after that it
        // moves right with vertical speed 8.
        Engine.Run(1.1f);
        var animator = rival.GetComponent<Animator>();
        var body = rival.GetComponent<Rigidbody2D>();
        Assert.True(animator.GetBool("charging"));
        Assert.True(rival.transform.localScale.x > 0);
        x = rival.transform.position.x;
        Engine.Run(1);
        Assert.Equal(0, body.velocity.y);
        Assert.Equal(x, rival.transform.position.x);
        Engine.Run(1);
        Assert.Equal(8, body.velocity.y);
        Assert.True(rival.transform.position.x > x);

        Trigger("Enter", rival, Make("vertical_bound"));
        Assert.True(rival.transform.localScale.x < 0);
    }

    [Fact]
    public void RivalOnTheThroneDropsTheLastBlocksAndObjectsAndFreezesUntilTheLastBound()
    {
        EnemyController rival = Rival();
        GameObject throne = rival.throne, bound = rival.last_bound;
        GameObject[] blocks = { Make("block", tag: "last_block"), Make("block", tag: "last_block") };
        foreach (GameObject block in blocks)
        {
            block.AddComponent<Animator>();
            Box(block);
        }
        var lastBlocks = Add<LastBlockController>("last_blocks");
        lastBlocks.throne = throne;
        lastBlocks.lastBound = bound;
        GameObject lastObject = Make("last_object");
        Box(lastObject);
        Box(lastObject, trigger: true);
        var lastObjects = Add<LastObjectsController>("last_objects");
        lastObjects.lastObjects = new[] { lastObject };
        lastObjects.throne = throne;
        lastObjects.lastBound = bound;
        Engine.Step();
        // Before the run a Player entering the last bound must not set restore, so the restore
        // asserted at the end comes only after the throne sequence.
        Trigger("Enter", bound, Make("Player"));
        Assert.False(blocks[0].GetComponent<Animator>().GetBool("restore"));

        StartRun(rival);
        Engine.Run(1.1f);
        // A nonzero velocity is set before the throne hit, so the zero velocity asserted below
        // proves the collision cleared it.
        rival.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 1);
        Collide("Enter", throne, rival);
        Assert.All(blocks.Concat(new[] { lastObject, rival.gameObject }).SelectMany(o => o.GetComponents<Collider2D>()), c => Assert.False(c.enabled));
        var body = rival.GetComponent<Rigidbody2D>();
        Assert.Equal((0f, 0f, Vector2.zero), (body.mass, body.gravityScale, body.velocity));
        // destroy is still false at 0.09 seconds and true by 0.54 seconds, which brackets the
        // delay before the blocks break.
        Engine.Run(0.09f);
        Assert.All(blocks, b => Assert.False(b.GetComponent<Animator>().GetBool("destroy")));
        Engine.Run(0.45f);
        Assert.All(blocks, b => Assert.True(b.GetComponent<Animator>().GetBool("destroy")));
        float x = rival.transform.position.x;
        // The rival keeps the same x and a zero velocity for two more seconds, so it stays frozen
        // until the last bound is entered.
        Engine.Run(2);
        Assert.Equal((x, Vector2.zero), (rival.transform.position.x, body.velocity));

        Trigger("Enter", bound, Find<Collider2D>("Player"));
        Assert.All(blocks.Concat(new[] { lastObject }).SelectMany(o => o.GetComponents<Collider2D>()), c => Assert.True(c.enabled));
        Assert.All(blocks, b => Assert.True(b.GetComponent<Animator>().GetBool("restore")));
    }

    [Fact]
    public void GoodEndingAndTheLastBoundPutARivalOnItsRunBackAtItsStart()
    {
        EnemyController rival = Rival();
        GameObject player = Make("Player");
        rival.transform.position = new Vector3(5, 5, 0);
        // Before any run, the last bound leaves a rival placed at (5,5) where it is. After a run,
        // either the throne or the last bound puts it back at its start point (-3, 0), the point
        // set in Rival.
        Trigger("Enter", rival.last_bound, player);
        Assert.Equal(5, rival.transform.position.x);

        StartRun(rival);
        Engine.Run(1.1f);
        rival.transform.position = new Vector3(5, 5, 0);
        Trigger("Enter", rival.throne, player);
        Assert.Equal(new Vector2(-3, 0), (Vector2)rival.transform.position);

        StartRun(rival);
        Engine.Run(1.1f);
        rival.transform.position = new Vector3(5, 5, 0);
        Trigger("Enter", rival.last_bound, player);
        Assert.Equal(new Vector2(-3, 0), (Vector2)rival.transform.position);
    }

    [Fact]
    public void GoodEndingPlaysTheCreditsMusicShowsTheCardsAndLoadsTheMenu()
    {
        var throne = Add<ThroneController>("throne");
        var credits = Add<CreditsController>("Credits");
        credits.throne = throne.gameObject;
        credits.text_title = Add<Text>("title");
        credits.text_body = Add<Text>("body");
        credits.credisMusic = new AudioClip("credits_music");
        Engine.Step();
        Trigger("Enter", throne, Make("Player"));
        AudioSource music = credits.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // The title is still empty at 6.5 seconds and shows the congratulation card at 7.5. It is
        // cleared again at 11.5, shows Asset Packs at 13.5 and shows the thanks card at 69.5. The
        // music stops and the Menu scene is active by 70.5.
        Engine.Run(6.5f);
        Assert.Equal("", credits.text_title.text);
        Engine.Run(1);
        Assert.Equal(("Congratulations!", "You beat the game!"), (credits.text_title.text, credits.text_body.text));
        Engine.Run(4);
        Assert.Equal("", credits.text_title.text);
        Engine.Run(2);
        Assert.Equal("Asset Packs", credits.text_title.text);
        Engine.Run(56);
        Assert.Equal("Thanks for playing!", credits.text_title.text);
        Assert.True(music.isPlaying);
        Engine.Run(1);
        Assert.False(music.isPlaying);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ElevatorRisesAfterTheRivalEntersStopsAtItsBoundAndGoesBack()
    {
        var elevator = Add<ElevatorController>("elevator");
        Box(elevator, 2, 1, true);
        Box(Make("elevator_bound", 0, 3), 2, 0.2f);
        Engine.Step();
        // An object named Enemy placed far from the elevator is enough to start it, since only the
        // trigger event is sent.
        Trigger("Enter", elevator, Make("Enemy", 10, 10));
        // The elevator is still at y 0 after 0.9 seconds and between 0.5 and 1 at 3 seconds. It
        // settles near 2.3 below the bound, holds for a second, then returns to 0 within ten more
        // seconds.
        Engine.Run(0.9f);
        Assert.Equal(0, elevator.transform.position.y);
        Engine.Run(2.1f);
        Assert.InRange(elevator.transform.position.y, 0.5f, 1);
        Engine.Run(10);
        float top = elevator.transform.position.y;
        Assert.InRange(top, 2.29f, 2.32f);
        Engine.Run(1);
        Assert.Equal(top, elevator.transform.position.y);
        Engine.Run(10);
        Assert.Equal(0, elevator.transform.position.y);
    }
}
