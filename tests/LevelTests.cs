/*
 * Tests for the level scripts that build each scene from the inherited Add, Make, Box and
 * MakePlayer helpers and fill in the public fields the scripts read. Each test then drives
 * simulated time with Engine.Step and Engine.Run and calls trigger or collision callbacks directly
 * through Trigger and Collide. Assertions run only after enough simulated time has passed for each
 * timed effect, so the order of wiring, stepping and triggering matters. A step is one frame of
 * 1/60 s, as the tentacle offset shows. The validator and dropdown tests call their components
 * directly and never step.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Builds a quiz with two dark symbols and one disabled OpenPath block whose yPos is 3. It then
    /// steps once, so the quiz runs its first frame before any test lights a symbol.
    /// </summary>
    static FirstQuiz Quiz()
    {
        var quiz = Add<FirstQuiz>("quiz");
        quiz.lights = new[] { Make("symbol"), Make("symbol") };
        // The symbols start inactive, and each one the test activates counts as one lit symbol.
        Array.ForEach(quiz.lights, l => l.SetActive(false));
        var open = Add<OpenPath>("path_block");
        open.yPos = 3;
        // OpenPath starts disabled, and the solve test shows it ends disabled again once the block
        // has reached yPos.
        open.enabled = false;
        quiz.pathBlocks = new[] { open.gameObject };
        quiz.quizBg = Add<FirstQuizBG>("quiz_bg").gameObject;
        quiz.symbols_light = Add<Light2D>("symbols_light");
        Engine.Step();
        return quiz;
    }

    [Fact]
    public void LightingEverySymbolSolvesTheQuizAndOpensThePath()
    {
        FirstQuiz quiz = Quiz();
        quiz.lights[0].SetActive(true);
        Engine.Run(2);
        // Each lit symbol adds 2.3 to the light's inner radius: one of two gives 2.3, and both
        // give 4.6.
        Assert.Equal(2.3f, quiz.symbols_light.pointLightInnerRadius, 0.01f);
        Assert.False(quiz.isSolved);
        quiz.lights[1].SetActive(true);
        Engine.Run(2);
        Assert.True(quiz.isSolved);
        Assert.Equal(4.6f, quiz.symbols_light.pointLightInnerRadius, 0.01f);
        var open = quiz.pathBlocks[0].GetComponent<OpenPath>();
        // Right after solving, the block is above 0 but not yet at 3. Six more seconds bring it to
        // yPos, and by then OpenPath has switched itself off.
        Assert.True(quiz.pathBlocks[0].transform.localPosition.y > 0);
        Engine.Run(6);
        Assert.Equal(3, quiz.pathBlocks[0].transform.localPosition.y, 0.01f);
        Assert.False(open.enabled);
    }

    [Fact]
    public void LeavingTheQuizAreaBeforeSolvingTurnsTheSymbolsOff()
    {
        FirstQuiz quiz = Quiz();
        quiz.lights[0].SetActive(true);
        GameObject player = Make("Player");
        // The quiz area reacts to the object named Player, and Enter alone leaves the lit symbol
        // on.
        Trigger("Enter", quiz.quizBg, player);
        Engine.Run(0.1f);
        Assert.True(quiz.lights[0].activeSelf);
        // Leaving before the quiz is solved darkens every lit symbol within 0.1 s.
        Trigger("Exit", quiz.quizBg, player);
        Engine.Run(0.1f);
        Assert.False(quiz.lights[0].activeSelf);
    }

    [Fact]
    public void IdlePlayerGetsATentacleThatCreepsUpUntilItMovesOrLeaves()
    {
        // The player stands at x 2, and the tentacle template waits at y -50 so that only its
        // clone, found by Unity's "(Clone)" name suffix, is checked.
        PlayerController player = MakePlayer(2, 0);
        GameObject tentacle = Make("tentacle", 0, -50);
        Box(tentacle, 1, 2, true);
        tentacle.AddComponent<TentacleController>();
        var cthulu = Add<CthuluController>("cthulu");
        cthulu.tentacle = tentacle;
        // With delayChasing 1, an idle player gets a tentacle after 1 s, so none exists at 0.9 s.
        cthulu.delayChasing = 1;
        cthulu.tentacle_speed = 3;
        Engine.Step();
        Trigger("Stay", cthulu, player);
        Engine.Run(0.9f);
        Assert.Null(GameObject.Find("tentacle(Clone)"));
        // The loop steps one frame at a time, so the clone is measured on the frame it appears,
        // after exactly one creep step.
        while (GameObject.Find("tentacle(Clone)") == null)
        {
            Engine.Step();
        }
        Transform clone = GameObject.Find("tentacle(Clone)").transform;
        float side = clone.position.x - 2;
        // 1.1 tentacle widths from the player, less the first creep step of a frame at speed 3.
        Assert.Equal(1.1f - 3 / 60f, Math.Abs(side), 0.001f);
        // The clone faces the player: one to the right (side > 0) gets a negative x scale.
        Assert.Equal(-Math.Sign(side), Math.Sign(clone.localScale.x));
        Engine.Run(1);
        // One second later it sits 0.4 to 0.6 from the player rather than 3 units further on, so
        // its approach ends short of the player.
        Assert.InRange(Math.Abs(clone.position.x - 2), 0.4f, 0.6f);

        // Player input removes the clone within one step.
        player.isUserInput = true;
        Trigger("Stay", cthulu, player);
        Engine.Step();
        Assert.Null(GameObject.Find("tentacle(Clone)"));
        player.isUserInput = false;
        Trigger("Stay", cthulu, player);
        // Each 1.1 s wait passes the 1 s delay, so a clone exists before the Exit that follows.
        // Leaving the cthulu area removes it, and so does leaving the clone itself.
        Engine.Run(1.1f);
        Trigger("Exit", cthulu, player);
        Engine.Step();
        Assert.Null(GameObject.Find("tentacle(Clone)"));
        Trigger("Stay", cthulu, player);
        Engine.Run(1.1f);
        Trigger("Exit", GameObject.Find("tentacle(Clone)"), player);
        Engine.Step();
        Assert.Null(GameObject.Find("tentacle(Clone)"));
    }

    [Fact]
    public void MusicZoneFadesInOnEntryOutOnExitAndPlaysAgainOnStay()
    {
        var zone = Add<MusicZone>("music_zone");
        zone.maxVolume = 0.5f;
        zone.zoneMusic = new AudioClip("zone_music");
        Engine.Step();
        AudioSource music = zone.GetComponent<AudioSource>();
        GameObject player = Make("Player");
        // Entry starts playback at once, with no step in between.
        Trigger("Enter", zone, player);
        Assert.True(music.isPlaying);
        Engine.Run(1);
        // The fade-in takes under 2 s and stops at maxVolume: the volume is 0.3 to 0.37 after 1 s
        // and exactly 0.5 after 2 s.
        Assert.InRange(music.volume, 0.3f, 0.37f);
        Engine.Run(1);
        Assert.Equal(0.5f, music.volume);
        Trigger("Exit", zone, player);
        // Leaving fades the volume down to 0.13 to 0.2 within 1 s, and re-entering mid-fade brings
        // it back to 0.5 within 2 s.
        Engine.Run(1);
        Assert.InRange(music.volume, 0.13f, 0.2f);
        Trigger("Enter", zone, player);
        Engine.Run(2);
        Assert.True(music.isPlaying);
        Assert.Equal(0.5f, music.volume);
        Trigger("Exit", zone, player);
        // Two seconds after leaving, playback has stopped, and a Stay callback alone restarts it.
        Engine.Run(2);
        Assert.False(music.isPlaying);
        Trigger("Stay", zone, player);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void RedAndBlueLightsSwapEverySecondRedFirst()
    {
        var lights = Add<AbyssLightsController>("abyss_lights");
        lights.red_lights = new[] { Add<Light2D>("red") };
        lights.blue_lights = new[] { Add<Light2D>("blue") };
        // After the first frame red is on and blue is off, and each second the two sets swap.
        Engine.Step();
        Assert.True(lights.red_lights[0].gameObject.activeSelf && !lights.blue_lights[0].gameObject.activeSelf);
        Engine.Run(1);
        Assert.True(!lights.red_lights[0].gameObject.activeSelf && lights.blue_lights[0].gameObject.activeSelf);
        Engine.Run(1);
        Assert.True(lights.red_lights[0].gameObject.activeSelf);
    }

    [Fact]
    public void RiftLightPulsesAndSendsRingsOfSmokeOutwardAboveThree()
    {
        var rift = Add<AbyssRiftLightController>("rift", 2, 1);
        rift.Light = Add<Light2D>("rift_light");
        rift.light_part = Add<Light2D>("light_part");
        rift.smoke = new[] { new Sprite("smoke_0"), new Sprite("smoke_1"), new Sprite("smoke_2") };
        // Parts are found by their clone name, which keeps the light_part template itself out of
        // the count.
        Light2D[] Parts() => Object.FindObjectsOfType<Light2D>().Where(l => l.name == "light_part(Clone)").ToArray();
        // Returns the distance from the rift's position (2, 1).
        float Distance(Light2D part) => ((Vector2)part.transform.position - new Vector2(2, 1)) is var d ? (float)Math.Sqrt(d.x * d.x + d.y * d.y) : 0;
        Engine.Step();
        Assert.Empty(Parts());
        // No ring exists while intensity is at most 3. The loop steps until intensity crosses 3,
        // and one extra step lets the new ring appear.
        while (rift.Light.intensity <= 3)
        {
            Engine.Step();
        }
        Engine.Step();
        Light2D[] ring = Parts();
        Assert.Equal(5, ring.Length);
        // The ring has five parts, all 0.5 from the rift, parented to it and starting on smoke_0.
        Assert.All(ring, p => Assert.Equal(0.5f, Distance(p), 0.06f));
        Assert.All(ring, p => Assert.Equal(rift.transform, p.transform.parent));
        Assert.All(ring, p => Assert.Equal("smoke_0", p.lightCookieSprite.name));
        Engine.Run(0.31f);
        // After 0.31 s every cookie has advanced to smoke_1 and the parts have moved outward to
        // between 0.55 and 0.9.
        Assert.All(ring, p => Assert.Equal("smoke_1", p.lightCookieSprite.name));
        Assert.All(ring, p => Assert.InRange(Distance(p), 0.55f, 0.9f));
        Engine.Run(0.75f);
        // By 1.06 s the first ring is gone, and a new ring of five has taken its place.
        Assert.Equal(5, Parts().Length);
        Assert.Empty(Parts().Intersect(ring));

        float low = 9, high = 0;
        // 1200 steps, or 20 s, record the pulse range, which must be 0.8 to 1 at the low end and
        // 4.5 to 4.7 at the high end. The empty check uses 2.9, a little below the spawn threshold
        // of 3.
        for (int i = 0; i < 1200; i++)
        {
            Engine.Step();
            low = Math.Min(low, rift.Light.intensity);
            high = Math.Max(high, rift.Light.intensity);
            if (rift.Light.intensity < 2.9f)
            {
                Assert.Empty(Parts());
            }
        }
        Assert.InRange(low, 0.8f, 1);
        Assert.InRange(high, 4.5f, 4.7f);
    }

    [Fact]
    public void LampTogglesAfterACollisionOnlyWhileThePlayerIsGrounded()
    {
        PlayerController player = MakePlayer();
        var lighting = Add<Lighting>("lamp_switch");
        lighting.lamp = Make("lamp");
        Engine.Step();
        // A collision while the player is not grounded leaves the lamp as it was, which is on.
        Collide("Enter", lighting, player);
        Engine.Run(0.2f);
        Assert.True(lighting.lamp.activeSelf);
        Ground(player);
        Collide("Enter", lighting, player);
        // Once grounded, the toggle is delayed: the lamp is still on at 0.05 s and off by 0.15 s.
        Engine.Run(0.05f);
        Assert.True(lighting.lamp.activeSelf);
        Engine.Run(0.1f);
        Assert.False(lighting.lamp.activeSelf);
    }

    [Fact]
    public void CloudsDriftLeftAndComeBackOnTheRightOnLeavingTheBackground()
    {
        // The background sits at x 1 and is the cloud's parent, so the cloud's world x is one more
        // than its local x.
        GameObject background = Make("Background", 1, 0);
        GameObject cloud = Make("cloud", 3, 2);
        cloud.transform.SetParent(background.transform);
        var drift = cloud.AddComponent<Cloud>();
        Engine.Run(2);
        Assert.True(cloud.transform.position.x < 3);
        // An Exit from any object other than the Background leaves the cloud where it was.
        Trigger("Exit", drift, Make("tree"));
        Assert.True(cloud.transform.position.x > 2.9f);
        Trigger("Exit", drift, background);
        // An Exit from the background resets local x to 11.5 and picks a local y within -6 to 6.
        Assert.Equal(11.5f, cloud.transform.localPosition.x);
        Assert.InRange(cloud.transform.localPosition.y, -6, 6);
    }

    [Fact]
    public void FloatingObjectsSinkAQuarterOfTheirHeightAndRiftsWanderNearTheirStart()
    {
        var floating = Add<FloatingEnv>("floating", 0, 1);
        // The box is 2 units tall, and the floating object starts at y 1.
        Box(floating, 1, 2);
        var rift = Add<FloatingRift>("floating_rift", 2, 2);
        float[] ys = new float[720], offsets = new float[720], angles = new float[720];
        for (int i = 0; i < 720; i++)
        {
            Engine.Step();
            ys[i] = floating.transform.position.y;
            Vector3 p = rift.transform.position;
            offsets[i] = Math.Max(Math.Abs(p.x - 2), Math.Abs(p.y - 2));
            angles[i] = rift.transform.rotation.eulerAngles.z;
        }
        // 720 steps cover 12 s. The lowest point is about 0.5, a quarter of the height 2 below the
        // start. After that it rises back to about 1.
        int lowest = Array.IndexOf(ys, ys.Min());
        Assert.InRange(ys[lowest], 0.497f, 0.502f);
        Assert.InRange(ys.Skip(lowest).Max(), 0.998f, 1.003f);
        // The rift strays 0.01 to 0.09 from (2, 2) on either axis, and more than ten distinct
        // angles show that it also turns.
        Assert.InRange(offsets.Max(), 0.01f, 0.09f);
        Assert.True(angles.Distinct().Count() > 10);
    }

    [Fact]
    public void TipsShowOnThePlayersTouchAndDioHidesTwoSecondsAfterItLeaves()
    {
        var toggle = Add<AbyssToggleTip>("tip_trigger");
        toggle.tip = Make("tip");
        toggle.tip.SetActive(false);
        GameObject player = Make("Player");
        // Only a collision with Player shows the tip; a rock's collision does not.
        Collide("Enter", toggle, Make("rock"));
        Assert.False(toggle.tip.activeSelf);
        Collide("Enter", toggle, player);
        Assert.True(toggle.tip.activeSelf);

        var dio = Add<DioController>("dio");
        // Dio stays active 1.9 s after the player leaves and is hidden by 2.1 s.
        Trigger("Exit", dio, player);
        Engine.Run(1.9f);
        Assert.True(dio.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(dio.gameObject.activeSelf);
    }

    [Fact]
    public void ValidatorsTakeDigitsOnlyAndFormatAPhoneNumber()
    {
        string text = "";
        int pos = 0;
        var digits = new TMP_DigitValidator();
        // An accepted digit is returned and appended, and pos advances. A rejected character
        // returns '\0' and leaves the text unchanged, so the text ends as "7" with pos 1.
        Assert.Equal('7', digits.Validate(ref text, ref pos, '7'));
        Assert.Equal('\0', digits.Validate(ref text, ref pos, 'x'));
        Assert.Equal(("7", 1), (text, pos));

        var phone = new TMP_PhoneNumberValidator();
        text = "";
        // Ten typed digits come out as "(555) 555-5555", with the brackets, space and dash
        // inserted by the validator. A typed '-' is rejected.
        foreach (char ch in "5555555555")
        {
            phone.Validate(ref text, ref pos, ch);
        }
        Assert.Equal("(555) 555-5555", text);
        Assert.Equal('\0', phone.Validate(ref text, ref pos, '-'));
    }

    [Fact]
    public void DropdownSampleWritesBothValuesOrAsksForASelection()
    {
        var sample = Add<DropdownSample>("dropdown_sample");
        var text = Add<TextMeshProUGUI>("text");
        var without = Add<TMP_Dropdown>("dropdown");
        var with = Add<TMP_Dropdown>("dropdown_with_placeholder");
        // The three fields are private instance fields, so reflection assigns them. A misspelled
        // name makes GetField return null, and SetValue then throws.
        void Set(string field, object value) =>
            typeof(DropdownSample).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sample, value);
        Set("text", text);
        Set("dropdownWithoutPlaceholder", without);
        Set("dropdownWithPlaceholder", with);
        without.value = 1;
        with.value = 2;
        sample.OnButtonClick();
        // The without-placeholder value comes first and the placeholder value second. Value -1 on
        // the placeholder dropdown means no selection, which gives the error text.
        Assert.Equal("Selected values:\n1 - 2", text.text);
        with.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
