/*
 * Player and camera tests built on MakePlayer and Ground. They press and release keys and call the
 * player's contact callbacks with chosen contact points. Together they pin the walking speed, the
 * jump charge, airborne steering, wall bounces, platform riding, the stage bound and the camera's
 * switch from level to level.
 */
using Scripts;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void GroundedPlayerWalksTurnsChargesAndJumps()
    {
        PlayerController player = MakePlayer();
        Ground(player);
        Engine.Step();
        Input.Press(KeyCode.RightArrow);
        Engine.Run(1);
        // Walking speed is 2.8 per second both ways, so 0.5 s back to the left loses 1.4. The sign
        // of the x scale follows the facing.
        Assert.Equal(2.8f, player.transform.position.x, 0.06f);
        Assert.True(player.transform.localScale.x > 0);
        Input.Release(KeyCode.RightArrow);
        Input.Press(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Assert.Equal(1.4f, player.transform.position.x, 0.06f);
        Assert.True(player.transform.localScale.x < 0);

        float x = player.transform.position.x;
        // Charging holds the player in place even with LeftArrow still held. The charge grows at 9
        // per second, reaching 4.5 at 0.5 s, and levels off at 8 to 8.1 by 1.5 s.
        Input.Press(KeyCode.Space);
        Engine.Run(0.5f);
        Assert.Equal(x, player.transform.position.x);
        Assert.Equal(4.5f, player.jumpPower, 0.001f);
        Engine.Run(1);
        Assert.InRange(player.jumpPower, 8f, 8.1001f);
        float charge = player.jumpPower;
        // Release sets the vertical velocity to the charge, resets jumpPower to 0 and keeps the
        // last facing, -1.
        Input.Release(KeyCode.Space);
        Engine.Step();
        Assert.Equal(charge, player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(0, player.jumpPower);
        Assert.Equal(-1, player.direction);
    }

    [Fact]
    public void AirbornePlayerKeepsItsDirectionTurnsBackOffWallsLandsAndStaysInBounds()
    {
        PlayerController player = MakePlayer();
        GameObject ground = Ground(player);
        Engine.Step();
        // KeypadEnter with D held jumps to the right. After leaving the ground, pressing A does
        // not steer: x reaches 1.4 in 0.5 s at walking speed, and the player is unparented.
        Input.Press(KeyCode.KeypadEnter);
        Input.Press(KeyCode.D);
        Engine.Step();
        Input.Release(KeyCode.KeypadEnter);
        Engine.Step();
        Trigger("Exit", player, ground);
        Input.Release(KeyCode.D);
        Input.Press(KeyCode.A);
        Engine.Run(0.5f);
        Assert.Equal(1.4f, player.transform.position.x, 0.06f);
        Assert.Null(player.transform.parent);

        GameObject wall = Make("wall");
        float x = player.transform.position.x;
        // Contact points to the left of the player's x send it right (direction 1), and contact
        // points to the right send it left. After the bounce it moves 0.7 in 0.5 s, half the
        // walking speed.
        Collide("Enter", player, wall, new Vector2(x - 0.5f, 0.2f), new Vector2(x - 0.5f, -0.2f));
        Assert.Equal(1, player.direction);
        Collide("Enter", player, wall, new Vector2(x + 0.5f, 0.2f), new Vector2(x + 0.5f, -0.2f));
        Assert.Equal(-1, player.direction);
        Engine.Run(0.5f);
        Assert.Equal(x - 0.7f, player.transform.position.x, 0.06f);
        x = player.transform.position.x;
        // Stay contacts below and to the left turn the player right, after which it moves 0.35 in
        // 0.5 s.
        Collide("Stay", player, wall, new Vector2(x - 0.5f, -0.1f), new Vector2(x - 0.4f, -0.4f));
        Collide("Stay", player, wall, new Vector2(x - 0.5f, -0.1f), new Vector2(x - 0.4f, -0.4f));
        Assert.Equal(1, player.direction);
        Engine.Run(0.5f);
        Assert.Equal(x + 0.35f, player.transform.position.x, 0.06f);

        x = player.transform.position.x;
        // Contacts 0.5 below the player, spanning both sides, count as floor. Placed at x -9, the
        // player is held at exactly -9.3.
        Collide("Stay", player, Make("floor"), new Vector2(x - 0.3f, -0.5f), new Vector2(x + 0.3f, -0.5f));
        Assert.True(player.onGround);
        player.transform.position = new Vector3(-9, 0, 0);
        Engine.Run(1);
        Assert.Equal(-9.3f, player.transform.position.x);
    }

    [Fact]
    public void PlayerRidesAGroundPlatformUntilItLeavesAndTheThroneStopsIt()
    {
        PlayerController player = MakePlayer(1, 1);
        GameObject platform = Ground(player);
        Engine.Step();
        // A grounded player follows the platform with no step in between: (1, 1) plus (2, 3) gives
        // (3, 4). After Exit, moving the platform leaves the player where it is.
        platform.transform.position += new Vector3(2, 3, 0);
        Assert.Equal(3, player.transform.position.x, 0.001f);
        Assert.Equal(4, player.transform.position.y, 0.001f);
        Trigger("Exit", player, platform);
        platform.transform.position += new Vector3(2, 3, 0);
        Assert.Equal(4, player.transform.position.y, 0.001f);

        Ground(player);
        Input.Press(KeyCode.RightArrow);
        // A collision with the throne stops the player within 0.6 s, even with RightArrow held.
        Collide("Enter", player, Make("throne"));
        Engine.Run(0.4f);
        Assert.True(player.transform.position.x > 3.5f);
        Engine.Run(0.2f);
        float x = player.transform.position.x;
        Engine.Run(1);
        Assert.Equal(x, player.transform.position.x);
    }

    [Fact]
    public void CameraMovesALevelAsThePlayerPassesHalfAScreenAndSlidesDownAfterTheGoodEnding()
    {
        PlayerController player = MakePlayer();
        var throne = Add<ThroneController>("throne");
        var camera = Add<CameraController>("Main Camera", 5, 5);
        camera.throne = throne.gameObject;
        // The camera starts at (5, 5), and the first step moves it to x 0 and z -10. Levels are 15
        // tall and switch at half a level: y 7.4 keeps the camera at 0, 7.6 moves it to 15, and -8
        // moves it to -15.
        Engine.Step();
        Assert.Equal(0, camera.transform.position.x);
        Assert.Equal(-10, camera.transform.position.z);
        player.transform.position = new Vector3(0, 7.4f, 0);
        Engine.Run(0.1f);
        Assert.Equal(0, camera.transform.position.y);
        player.transform.position = new Vector3(0, 7.6f, 0);
        Engine.Run(0.1f);
        Assert.Equal(15, camera.transform.position.y);
        player.transform.position = new Vector3(0, -8, 0);
        Engine.Run(0.1f);
        Assert.Equal(-15, camera.transform.position.y);

        // After the throne is entered, the camera holds for 2.9 s and has slid below -15.1 by 3.5
        // s.
        Trigger("Enter", throne, player);
        player.transform.position = new Vector3(0, 20, 0);
        Engine.Run(2.9f);
        Assert.Equal(-15, camera.transform.position.y);
        Engine.Run(0.6f);
        Assert.True(camera.transform.position.y < -15.1f);
    }
}
