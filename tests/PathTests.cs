/*
 * Tests for the chicken path puzzle and the time-block mechanisms. Path builds the whole chicken
 * scene and steps once, so the first chickens spawn and the lost-chicken counter draws. Chickens,
 * roasted chickens and counter digits are found by Unity's "(Clone)" name suffix, which keeps the
 * templates out of the results. The time-block tests check that entering a block fires its events
 * and freezes arrows, gears, pendulums and watch mechanisms for five seconds, after which they
 * move again.
 */
using System.Linq;
using Scripts;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class PathTests : SceneTest
{
    /// <summary>The chicken path: "KFPPath", "ChickenSpawns" with two spawn points, a blue and a red block and the bound.</summary>
    static KFPPathController Path()
    {
        // Player is created first, so GameObject.Find("Player") in the tests returns this object.
        Make("Player");
        var path = Add<KFPPathController>("KFPPath");
        // The list starts empty, and the first test prepends only the blue block.
        path.blocks = new GameObject[0];
        path.red_light = Add<Light2D>("red_light");
        path.red_light.color = new Color(1, 0, 0);
        path.blue_light = Add<Light2D>("blue_light");
        path.blue_light.color = new Color(0, 0, 1);
        path.lights = new[] { Add<Light2D>("path_light") };
        path.small_blue_bar_on = new Sprite("small_blue_bar_on");
        path.small_blue_bar_off = new Sprite("small_blue_bar_off");
        path.small_red_bar_on = new Sprite("small_red_bar_on");
        path.small_red_bar_off = new Sprite("small_red_bar_off");
        path.lostChickenCounterPoint = Make("counter", 0, 5);
        Block("blue_path", path.small_blue_bar_on, 1);
        Block("red_path", path.small_red_bar_on, 4);
        // The template sits at y -50 with the tag chicken, away from the blocks, and the spawn
        // points clone it.
        GameObject chicken = Make("chicken", 0, -50, "chicken");
        chicken.AddComponent<ChickenController>();
        Box(chicken);
        var spawns = Add<ChickenSpawnPointController>("ChickenSpawns");
        // There is one spawn point above each block, at x 1 and x 4.
        spawns.spawnPoints = new[] { Make("spawn_point", 1, 1), Make("spawn_point", 4, 1) };
        spawns.chickenPrefab = chicken;
        var bound = Add<BoundKFPPath>("kfp_bound");
        // The roasted template sits at y -60. The lightning starts inactive, so its activation can
        // be asserted.
        bound.roasted_chicken = Make("roasted_chicken", 0, -60);
        bound.electricColLightingAnimations = new[] { Make("lightning") };
        bound.electricColLightingAnimations[0].SetActive(false);
        Engine.Step();
        return path;
    }

    static void Block(string tag, Sprite sprite, float x)
    {
        // The tag names both the object and its colour. For example, "blue_path" gives
        // blue_path_block with the tag blue_path, and the path takes that tag as its colour.
        GameObject block = Make(tag + "_block", x, 0, tag);
        block.AddComponent<SpriteRenderer>().sprite = sprite;
        Box(block, 2, 0.5f);
        block.AddComponent<KFPBlock>();
    }

    /// <summary>
    /// Filtering by clone name leaves out the template chicken.
    /// </summary>
    static ChickenController[] Chickens() => Object.FindObjectsOfType<ChickenController>().Where(c => c.name == "chicken(Clone)").ToArray();

    [Fact]
    public void FirstBlockSetsThePathAnotherColourDropsEveryBlockAndTheBoundRestoresThem()
    {
        KFPPathController path = Path();
        GameObject player = GameObject.Find("Player"), blue = GameObject.Find("blue_path_block"), red = GameObject.Find("red_path_block");
        path.blocks = path.blocks.Prepend(blue).ToArray();
        // The first block entered sets path to its tag and tints the path light with that colour's
        // light.
        Trigger("Enter", blue, player);
        Assert.Equal("blue_path", path.path);
        Assert.Equal(path.blue_light.color, path.lights[0].color);
        // Entering a block of the same colour again leaves the other block active.
        Trigger("Enter", blue, player);
        Assert.True(red.GetComponent<Collider2D>().enabled);

        // Entering the other colour disables both colliders, even red's, although only blue is
        // listed in path.blocks. It also switches both bars to their off sprites and turns the
        // path light white.
        Trigger("Enter", red, player);
        Assert.All(new[] { blue, red }, b => Assert.False(b.GetComponent<Collider2D>().enabled));
        Assert.Equal("small_blue_bar_off", blue.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("small_red_bar_off", red.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(Color.white, path.lights[0].color);

        // The bound resets path to "", re-enables both blocks and restores the on sprites. It also
        // spawns again, making 4 chickens: the first two plus two new.
        Trigger("Enter", GameObject.Find("kfp_bound"), player);
        Assert.Equal("", path.path);
        Assert.All(new[] { blue, red }, b => Assert.True(b.GetComponent<Collider2D>().enabled));
        Assert.Equal("small_red_bar_on", red.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(4, Chickens().Length);
    }

    [Fact]
    public void ChickensSpawnWalkTheirBlockMeetAndRoastAtTheBound()
    {
        KFPPathController path = Path();
        ChickenController[] chickens = Chickens();
        // There is one chicken per spawn point, at x 1 and x 4.
        Assert.Equal(new[] { 1f, 4f }, chickens.Select(c => c.transform.position.x).OrderBy(x => x));
        ChickenController chicken = chickens.First(c => c.transform.position.x == 1);
        // On its block, the chicken walks right 0.75 in 0.5 s, then turns back to 1.5 within the
        // next 0.5 s. The sign of its x scale gives its facing.
        Collide("Enter", chicken, GameObject.Find("blue_path_block"));
        Engine.Run(0.5f);
        Assert.Equal(1.75f, chicken.transform.position.x, 0.05f);
        Assert.True(chicken.transform.localScale.x > 0);
        Engine.Run(0.5f);
        Assert.Equal(1.5f, chicken.transform.position.x, 0.06f);
        Assert.True(chicken.transform.localScale.x < 0);
        float x = chicken.transform.position.x;
        // Touching the next block before leaving the blue one lets it keep moving instead of
        // stopping.
        Collide("Enter", chicken, Box(Make("next_block", 3, 0), 2, 0.5f));
        Collide("Exit", chicken, GameObject.Find("blue_path_block"));
        Engine.Run(0.2f);
        Assert.NotEqual(x, chicken.transform.position.x);

        // Two chickens that collide with each other are both gone after one step.
        Collide("Enter", chickens[0], chickens[1]);
        Collide("Enter", chickens[1], chickens[0]);
        Engine.Step();
        Assert.Empty(Chickens());

        Find<ChickenSpawnPointController>("ChickenSpawns").Spawn();
        chickens = Chickens();
        var bound = Find<BoundKFPPath>("kfp_bound");
        // The chicken is destroyed after a step, so Unity's overloaded == reports null. Its
        // transform is still read for the roasted chicken's position. The lightning turns on and
        // the lost counter becomes 1.
        Trigger("Enter", bound, chickens[0]);
        Engine.Step();
        Assert.True(chickens[0] == null);
        GameObject roasted = GameObject.Find("roasted_chicken(Clone)");
        Assert.Equal(chickens[0].transform.position, roasted.transform.position);
        Assert.True(bound.electricColLightingAnimations[0].activeSelf);
        Assert.Equal(1, path.lostChickensCounter);
        // The roasted chicken lasts between 14.8 and 15 s, and Unity's bool conversion turns false
        // once it is destroyed.
        Engine.Run(14.8f);
        Assert.True(roasted);
        Engine.Run(0.2f);
        Assert.False(roasted);
        // A counter already at 999 does not increase.
        path.lostChickensCounter = 999;
        Trigger("Enter", bound, chickens[1]);
        Assert.Equal(999, path.lostChickensCounter);
    }

    [Fact]
    public void LostChickenCounterIsRedrawnFromTheDigitPrefabsEveryFiveSeconds()
    {
        KFPPathController path = Path();
        Transform point = path.lostChickenCounterPoint.transform;
        // The starting count of 0 is drawn as a child of the counter point.
        Assert.Equal(point, GameObject.Find("0(Clone)").transform.parent);
        path.lostChickensCounter = 12;
        // The counter is redrawn every 5 s: it has not changed at 2 s, and by 5.1 s the 0 is gone.
        Engine.Run(2);
        Assert.Null(GameObject.Find("1(Clone)"));
        Engine.Run(3.1f);
        Assert.Null(GameObject.Find("0(Clone)"));
        GameObject one = GameObject.Find("1(Clone)"), two = GameObject.Find("2(Clone)");
        Assert.Equal(point, two.transform.parent);
        // The digits of 12 sit 0.4 apart and centred on the point at (0, 5).
        Assert.Equal(new Vector2(-0.2f, 5), (Vector2)one.transform.position);
        Assert.Equal(new Vector2(0.2f, 5), (Vector2)two.transform.position);
    }

    [Fact]
    public void TimeBlockStopsTimeShowsFiveDigitsAndStartsItAgain()
    {
        var block = Add<TimeBlockController>("time_block", 2, 3);
        int stops = 0, starts = 0;
        // These counters record each TimeStop and TimeStart event.
        block.TimeStop += () => stops++;
        block.TimeStart += () => starts++;
        Engine.Step();
        GameObject player = Make("Player");
        // Entry fires TimeStop at once. At 0.5 s digit 1 appears at the block's x and y with z
        // 0.7, and each second replaces it with the next digit, up to 5.
        Trigger("Enter", block, player);
        Assert.Equal(1, stops);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(2, 3, 0.7f), GameObject.Find("1(Clone)").transform.position);
        for (int digit = 2; digit <= 5; digit++)
        {
            Engine.Run(1);
            Assert.Null(GameObject.Find(digit - 1 + "(Clone)"));
            Assert.NotNull(GameObject.Find(digit + "(Clone)"));
        }
        // Entering while the countdown runs does nothing. A second after digit 5, TimeStart fires
        // and the 5 is removed, and a later entry stops time again.
        Trigger("Enter", block, player);
        Assert.Equal((1, 0), (stops, starts));
        Engine.Run(1);
        Assert.Equal((1, 1), (stops, starts));
        Assert.Null(GameObject.Find("5(Clone)"));
        Trigger("Enter", block, player);
        Assert.Equal(2, stops);
    }

    /// <summary>
    /// Maps eulerAngles z from [0, 360) to (-180, 180] so that swings are compared as signed
    /// values: 350 becomes -10.
    /// </summary>
    static float Angle(Component c) => c.transform.rotation.eulerAngles.z is var z && z > 180 ? z - 360 : z;

    [Fact]
    public void ArrowsGearsAndPendulumsTurnAndStopWithTheirTimeBlock()
    {
        var block = Add<TimeBlockController>("time_block");
        var block2 = Add<TimeBlockController>("time_block_2");
        GameObject[] blocks = { block.gameObject, block2.gameObject };
        var arrow = Add<Arrow>("arrow");
        arrow.timeBlocks = blocks;
        var gear = Add<Gear>("gear");
        gear.timeBlocks = blocks;
        var chained = Add<Gear>("chained_gear");
        chained.timeBlocks = new GameObject[0];
        gear.chainGears = new[] { chained };
        var pendulum = Add<Pendulum>("pendulum");
        pendulum.timeBlocks = blocks;
        Engine.Step();
        // One frame turns the arrow and the gear 0.35 degrees. Over 600 frames the pendulum swings
        // to about ±22 to 23 degrees.
        Assert.Equal(0.35f, Angle(arrow), 0.001f);
        Assert.Equal(0.35f, Angle(gear), 0.001f);
        var angles = Enumerable.Range(0, 600).Select(i => { Engine.Step(); return Angle(pendulum); }).ToArray();
        Assert.InRange(angles.Min(), -23.05f, -22);
        Assert.InRange(angles.Max(), 22, 23.05f);

        // Both blocks are stopped, and everything stays frozen through 4.9 s and is moving again
        // by 5.1 s.
        Trigger("Enter", block, Make("Player"));
        Trigger("Enter", block2, Make("Player"));
        float[] stopped = { Angle(arrow), Angle(gear), Angle(pendulum) };
        Engine.Run(4.9f);
        Assert.Equal(stopped, new[] { Angle(arrow), Angle(gear), Angle(pendulum) });
        Engine.Run(0.2f);
        Assert.True(Angle(arrow) > stopped[0] && Angle(gear) > stopped[1] && Angle(pendulum) != stopped[2]);
        stopped = new[] { Angle(arrow), Angle(gear) };
        Engine.Run(0.3f);
        // In the 0.3 s after the restart, the arrow and the gear each turn 2.5 to 4 degrees.
        Assert.All(new[] { Angle(arrow) - stopped[0], Angle(gear) - stopped[1] }, turn => Assert.InRange(turn, 2.5f, 4));

        var point = Add<GearPointController>("gear_point");
        point.gear = gear.gameObject;
        Engine.Step();
        Trigger("Enter", point, Make("rock"));
        // The gear point ignores objects without the gear_flag tag. A gear_flag reverses the gear
        // and its chained gear to -1, after which the gear's angle falls.
        Assert.Equal((1, 1), (gear.direction, chained.direction));
        Trigger("Enter", point, Make("flag", tag: "gear_flag"));
        Assert.Equal((-1, -1), (gear.direction, chained.direction));
        float angle = Angle(gear);
        Engine.Run(0.5f);
        Assert.True(Angle(gear) < angle);
    }

    [Fact]
    public void WatchMechanismsMoveOppositeWaysWithinTheirRangeStopOnLeavingAndWaitWhileTimeIsStopped()
    {
        var block = Add<TimeBlockController>("time_block");
        // Each mechanism has a 1×2 trigger box, an isOdd flag and the one shared time block.
        WatchMechanismController Mechanism(bool isOdd, float x)
        {
            var mechanism = Add<WatchMechanismController>("mechanism", x);
            Box(mechanism, 1, 2, true);
            mechanism.isOdd = isOdd;
            mechanism.timeBlocks = new[] { block.gameObject };
            return mechanism;
        }
        WatchMechanismController odd = Mechanism(true, 0), even = Mechanism(false, 3);
        var chaser = Add<WatchBlockChaser>("chaser");
        // The chaser starts at z 1 and moving, so the test can check that it snaps to the even
        // mechanism.
        chaser.transform.position = new Vector3(0, 0, 1);
        chaser.gearPoint = even.gameObject;
        var body = chaser.gameObject.AddComponent<Rigidbody2D>();
        body.velocity = new Vector2(1, 1);
        Engine.Step();
        GameObject player = Make("Player");
        // Entering the odd mechanism moves odd down and even up together. After 5.3 s they sit at
        // about -1 and +1.
        Trigger("Enter", odd, player);
        Engine.Run(0.3f);
        Assert.True(odd.transform.position.y < 0 && even.transform.position.y > 0);
        Engine.Run(5);
        Assert.InRange(odd.transform.position.y, -1.011f, -0.99f);
        Assert.InRange(even.transform.position.y, 0.99f, 1.011f);
        // The chaser takes even's x of 3 and its y, keeps z at 1, and has its velocity zeroed.
        Assert.Equal(new Vector3(3, even.transform.position.y, 1), chaser.transform.position);
        Assert.Equal(Vector2.zero, body.velocity);

        Trigger("Exit", odd, player);
        // Entering even moves it back down, and once the player leaves it holds its position.
        Trigger("Enter", even, player);
        Engine.Run(0.3f);
        Trigger("Exit", even, player);
        float y = even.transform.position.y;
        Assert.True(y < 0.99f);
        Engine.Run(0.5f);
        Assert.Equal(y, even.transform.position.y);

        // While time is stopped, entering even does not move it.
        Trigger("Enter", block, player);
        Trigger("Enter", even, player);
        Engine.Run(0.5f);
        Assert.Equal(y, even.transform.position.y);
    }
}
