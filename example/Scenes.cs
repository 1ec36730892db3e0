using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the engine would load it, with the part of the remote clients.
/// </summary>
public class GameScene
{
    public CustomServerNetworkManager Manager;
    public GameManager Game;
    public KeySpawner Spawner;
    public ChestAnimAndEffect RedChest, BlueChest;

    public GameScene()
    {
        Engine.NewScene();
        Scenes.MainCamera();
        BoxCollider2D ground = Scenes.Box(new GameObject("Ground"), 40f, 2f, false);
        ground.transform.position = new Vector3(0f, -1.5f, 0f);
        Spawns("RedTeamSpawn", -8f, -6f);
        Spawns("BlueTeamSpawn", 8f, 6f);

        GameObject key = Engine.Prefab("Key");
        key.tag = "Key";
        key.AddComponent<NetworkIdentity>();
        Scenes.Box(key, 0.5f, 0.5f, true);
        GameObject keySpawner = new GameObject("KeySpawner") { tag = "KeySpawner" };
        Spawner = keySpawner.AddComponent<KeySpawner>();
        Spawner.enabled = false;
        Scenes.Set(Spawner, "keyPrefab", key);
        keySpawner.AddComponent<SpawersManager>().keyspawnerInstance = Spawner;

        RedChest = Chest("RedChest", Team.red, -3f);
        BlueChest = Chest("BlueChest", Team.blue, 2f);
        new GameObject("UIManager").AddComponent<UIManager>();

        GameObject networkManager = new GameObject("NetworkManager") { tag = "NetworkManager" };
        Manager = networkManager.AddComponent<CustomServerNetworkManager>();
        Manager.playerPrefab = Player();
        Game = networkManager.AddComponent<GameManager>();
        ServerHUD hud = networkManager.AddComponent<ServerHUD>();
        hud.manager = Manager;
        StartServerAuto auto = networkManager.AddComponent<StartServerAuto>();
        auto.Server = hud;
        auto.ServeurNm = Manager;
    }

    public PlayerController2 JoinLocal()
    {
        Manager.StartClient();
        return Scenes.Last<PlayerController2>();
    }

    /// <summary>
    /// A remote client's player joins, and its client moves it to x.
    /// </summary>
    public PlayerController2 JoinRemote(float x)
    {
        Manager.OnServerAddPlayer(new NetworkConnection(), 0);
        PlayerController2 player = Scenes.Last<PlayerController2>();
        player.transform.position = new Vector3(x, 0f, 0f);
        return player;
    }

    private static void Spawns(string tag, float x, float x2)
    {
        GameObject spawn = new GameObject(tag) { tag = tag };
        Scenes.Child(spawn, "Spawner").transform.position = new Vector3(x, 0f, 0f);
        Scenes.Child(spawn, "Spawner2").transform.position = new Vector3(x2, 0f, 0f);
    }

    private static ChestAnimAndEffect Chest(string name, Team team, float x)
    {
        GameObject chest = new GameObject(name);
        chest.transform.position = new Vector3(x, 0.1f, 0f);
        Scenes.Box(chest, 1f, 1f, true);
        ChestAnimAndEffect chestAnim = chest.AddComponent<ChestAnimAndEffect>();
        chestAnim.ChestTeam = team;
        chestAnim.ChestAnimator = chest.AddComponent<Animator>();
        return chestAnim;
    }

    private static GameObject Player()
    {
        GameObject player = Engine.Prefab("Player");
        player.tag = "Player";
        player.AddComponent<NetworkIdentity>();
        PlayerController2 controller = player.AddComponent<PlayerController2>();
        PlayerInfos infos = player.AddComponent<PlayerInfos>();
        Health health = player.AddComponent<Health>();
        health.lifeBar = Scenes.Child(player, "LifeBar").AddComponent<Image>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        GameObject arrowSpawn = Scenes.Child(player, "arrowSpawn");
        // The art faces left, so the spear stands on the left of arrowSpawn (see SpearLookAt).
        GameObject spear = Scenes.Child(arrowSpawn, "Spear");
        spear.tag = "Spear";
        spear.transform.localPosition = new Vector3(-0.8f, 0f, 0f);
        spear.AddComponent<SpearManager>().playerInfoInstance = infos;
        controller.arrowSpawn = arrowSpawn.transform;
        controller.arrowPrefab = Scenes.ArrowPrefab();
        Scenes.Set(controller, "b2d", Scenes.Box(player, 1f, 1f, false));
        Scenes.Set(controller, "spearCollider2D", Scenes.Box(spear, 0.6f, 0.2f, true));
        Scenes.Set(controller, "playerAnimator", player.AddComponent<Animator>());
        Scenes.Set(controller, "spearAnimator", spear.AddComponent<Animator>());
        Scenes.Set(controller, "healthInstance", health);
        Scenes.Set(controller, "playerInfoInstance", infos);
        return player;
    }
}

/// <summary>
/// The network test scene of Mesages: the player prefab is a cube, and a target with a Health.
/// </summary>
public class MesagesScene
{
    public NetworkManager Manager;
    public InputField Field;
    public Health Target;

    public MesagesScene(float targetLife)
    {
        Engine.NewScene();
        Scenes.MainCamera();
        Field = new GameObject("InputField").AddComponent<InputField>();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(6f, 2f, 0f);
        Scenes.Box(target, 1f, 2f, false);
        Target = target.AddComponent<Health>();
        Target.lifeBar = Scenes.Child(target, "LifeBar").AddComponent<Image>();
        Target.maxHealth = 200f;
        Target.currentHealth = targetLife;

        GameObject cube = Engine.Prefab("Cube");
        cube.tag = "Player";
        cube.AddComponent<NetworkIdentity>();
        Mesages mesages = cube.AddComponent<Mesages>();
        mesages.arrowSpawn = Scenes.Child(cube, "arrowSpawn").transform;
        mesages.arrowPrefab = Scenes.ArrowPrefab();
        mesages.inputField = Field;
        mesages.cubeMat = cube.AddComponent<Renderer>();
        Manager = new GameObject("NetworkManager").AddComponent<NetworkManager>();
        Manager.playerPrefab = cube;
        Manager.StartServer();
        Manager.StartClient();
    }
}

public static class Scenes
{
    public static void MainCamera()
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 10f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
    }

    public static GameObject ArrowPrefab()
    {
        GameObject arrow = Engine.Prefab("Arrow");
        arrow.tag = "Arrow";
        arrow.AddComponent<Arrow>();
        arrow.AddComponent<Rigidbody2D>();
        Box(arrow, 0.5f, 0.1f, false);
        return arrow;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public static BoxCollider2D Box(GameObject gameObject, float width, float height, bool trigger)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    public static T Last<T>() => GameObject.FindGameObjectsWithTag("Player").Last().GetComponent<T>();

    /// <summary>
    /// Sets a serialized field, as the Inspector does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// A command sent by a remote client, which the server runs as a call.
    /// </summary>
    public static void Command(object target, string name, params object[] args)
    {
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
    }

    /// <summary>
    /// Runs frames until the condition holds, at most max; gives the frames run.
    /// </summary>
    public static int Until(System.Func<bool> condition, int max = 600)
    {
        int frames = 0;
        for (; !condition() && frames < max; frames++)
        {
            Engine.Step();
        }
        return frames;
    }

    /// <summary>
    /// Puts the mouse on a world point.
    /// </summary>
    public static void MouseAt(Vector3 world)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
    }
}
