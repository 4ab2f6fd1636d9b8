using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with a save folder of its own and builds the objects its job needs,
/// named and wired as a scene would; contacts come as messages, keys through Input.Press and Release.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Application.targetFrameRate = -1;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        UnityEngine.Random.InitState(7);
    }

    protected static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    protected static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new() => Make(name, x, y).AddComponent<T>();

    protected static BoxCollider2D Box(Object obj, float width = 1, float height = 1, bool trigger = false)
    {
        var box = Obj(obj).AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static GameObject Obj(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

    static Collider2D Collider(Object obj) => Obj(obj).GetComponent<Collider2D>() ?? Box(obj);

    /// <summary>OnTriggerEnter2D, Stay2D or Exit2D on target, with the other's collider.</summary>
    protected static void Trigger(string phase, Object target, Object other) =>
        Obj(target).SendMessage("OnTrigger" + phase + "2D", Collider(other));

    /// <summary>OnCollisionEnter2D, Stay2D or Exit2D on target, touching the other at the points.</summary>
    protected static void Collide(string phase, Object target, Object other, params Vector2[] points) =>
        Obj(target).SendMessage("OnCollision" + phase + "2D", new Collision2D(Collider(other), points));

    /// <summary>The "Player" with what PlayerController takes at Start and its debug texts, and the "level_0" it looks up.</summary>
    protected static PlayerController MakePlayer(float x = 0, float y = 0)
    {
        Make("level_0");
        GameObject player = Make("Player", x, y);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Box(player);
        var controller = player.AddComponent<PlayerController>();
        controller.fpsText = Add<TMPro.TextMeshProUGUI>("fps");
        controller.jumpPowerText = Add<TMPro.TextMeshProUGUI>("jump_power");
        return controller;
    }

    /// <summary>The player standing on a "ground"-tagged trigger, as physics reports every step.</summary>
    protected static GameObject Ground(PlayerController player)
    {
        GameObject ground = Make("ground", player.transform.position.x, player.transform.position.y - 1, "ground");
        Box(ground, 20, 1, true);
        Trigger("Stay", player, ground);
        return ground;
    }

    protected static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Step();
        Input.Release(key);
        Engine.Step();
    }
}
