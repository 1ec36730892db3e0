/*
 * Drives the shared engine through GameScene and MesagesScene, stepping it with Engine.Step or
 * Scenes.Until and feeding input through Input.SetAxis, Input.SetKey and Scenes.MouseAt. Most
 * tests begin with Join, which builds a fresh GameScene, steps once, adds the local player and
 * then the remote players, and steps again, leaving them in the scene, local and remotes fields.
 * Commands are called directly with Scenes.Command. The tests cover hero stats, teams and spawn
 * points, the start warning, the key and chests, combat, UIManager tweens and the Mesages cube.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private GameScene scene;
    private PlayerController2 local;
    private PlayerController2[] remotes;

    /// <summary>
    /// StartServerAuto starts the server, then the local player and the remote players join.
    /// </summary>
    private void Join(int remoteCount = 3)
    {
        scene = new GameScene();
        Engine.Step();
        local = scene.JoinLocal();
        // For three remotes JoinRemote is given 12, 14 and 16, and remotes keeps their join order,
        // which decides their teams.
        remotes = Enumerable.Range(0, remoteCount).Select(i => scene.JoinRemote(12f + 2f * i)).ToArray();
        Engine.Step();
    }

    /// <summary>
    /// The tests treat a negative GameStartWarnTime as the end of the start warning, after which
    /// players may leave their spawn points.
    /// </summary>
    private void WaitForTheWarning() => Scenes.Until(() => scene.Game.GameStartWarnTime < 0f);

    private void Walk(float axis, System.Func<bool> until)
    {
        // The mouse goes 20 units out on the walking side so the player faces the way it walks,
        // since facing follows the mouse.
        Scenes.MouseAt(local.transform.position + new Vector3(20f * axis, 0f, 0f));
        Input.SetAxis("Horizontal", axis);
        Scenes.Until(until);
        Input.SetAxis("Horizontal", 0f);
    }

    [Fact]
    public void CharacterCodesGiveTheHeroesAndHealthTakesOnlyAHeroMaxLife()
    {
        // Codes 0 to 4 give the five heroes in order; code 7, outside that range, gives ElveHero
        // as code 0 does.
        Assert.Equal(new[] { typeof(ElveHero), typeof(KnightHero), typeof(DwarfHero), typeof(NinjaHero), typeof(GunnerHero), typeof(ElveHero) },
            new[] { 0, 1, 2, 3, 4, 7 }.Select(code => new CharachterClass(code).HeroType.GetType()));
        Join(0);
        Health health = local.GetComponent<Health>();
        Scenes.Command(health, "CmdSyncLife", new KnightHero().MaxLife);
        // 999 is not a hero's MaxLife, so it is refused and both values stay at the KnightHero's
        // MaxLife from the line before.
        Scenes.Command(health, "CmdSyncLife", 999f);
        Assert.Equal(new KnightHero().MaxLife, health.maxHealth);
        Assert.Equal(new KnightHero().MaxLife, health.currentHealth);
    }

    [Fact]
    public void PlayersJoinInAlternateTeamsAndTheLocalPlayerIsSetUp()
    {
        Join();
        PlayerController2[] players = remotes.Prepend(local).ToArray();
        Assert.True(NetworkServer.active);
        // Teams alternate red, blue in join order, and PlayerId counts within each team, giving 0,
        // 0, 1, 1.
        Assert.Equal(new[] { Team.red, Team.blue, Team.red, Team.blue }, players.Select(p => p.GetComponent<PlayerInfos>().Team));
        Assert.Equal(new[] { 0, 0, 1, 1 }, players.Select(p => p.PlayerId));
        Assert.All(players, p => Assert.Equal(p.GetComponent<NetworkIdentity>().netId.Value, p.GetComponent<PlayerInfos>().NetworkId));
        // Only the local player's sprite is tinted blue; a remote keeps white.
        Assert.Equal(new[] { Color.blue, Color.white }, new[] { local, remotes[0] }.Select(p => p.GetComponent<SpriteRenderer>().color));
        Health health = local.GetComponent<Health>();
        Assert.Equal(new ElveHero().MaxLife, health.currentHealth);
        Assert.Equal(1f, health.lifeBar.fillAmount);
    }

    [Fact]
    public void TheGameStartsWithEnoughPlayersAndHoldsThemOnTheirSpawnPointsDuringTheWarning()
    {
        Join(2);
        Engine.Step(5);
        // Three players are not enough: five steps pass without a start, while the fourth join
        // starts the game within one step.
        Assert.False(scene.Game.GameStart);
        remotes = remotes.Append(scene.JoinRemote(16f)).ToArray();
        Engine.Step();
        Assert.True(scene.Game.GameStart);
        foreach (PlayerController2 p in remotes)
        {
            // The test sends each remote's CmdSetPlayerPos itself to put it on its spawn point.
            Scenes.Command(p, "CmdSetPlayerPos");
        }
        Input.SetAxis("Horizontal", 1f);
        Engine.Step(10);
        Assert.Equal(0.2f, scene.Game.GetTime(), 3);
        // Red spawns at -8 and -6 and blue at 8 and 6, by PlayerId; the local player held right
        // for ten 0.02 s steps yet moved only 0.12, so the warning holds it.
        Assert.Equal(new[] { -8f + 0.12f, 8f, -6f, 6f }, remotes.Prepend(local).Select(p => (float)System.Math.Round(p.transform.position.x, 3)));
        WaitForTheWarning();
        Engine.Step(10);
        Assert.True(local.transform.position.x > -7f);
    }

    [Fact]
    public void TheKeySpawnerSpawnsOneKeyOnceTheGameStarts()
    {
        Join(2);
        Engine.Step(60);
        // With three players even 60 steps leave the spawner off and no key.
        Assert.False(scene.Spawner.enabled);
        Assert.Null(GameObject.FindWithTag("Key"));
        scene.JoinRemote(16f);
        Scenes.Until(() => GameObject.FindWithTag("Key"));
        Assert.Equal(0, (int)scene.Game.GetTime());
        scene.Game.KeyRespawnTime = 1;
        // With a respawn time of 1, 200 steps, or 4 s, still leave exactly one key.
        Engine.Step(200);
        Assert.Single(GameObject.FindGameObjectsWithTag("Key"));
    }

    [Fact]
    public void TheLocalPlayerMovesJumpsTurnsAndAttacks()
    {
        Join();
        WaitForTheWarning();
        Input.SetAxis("Horizontal", 1f);
        Engine.Step(25);
        Input.SetAxis("Horizontal", 0f);
        // The host moves its own transform once a frame, not again through the command.
        Assert.Equal(-8f + 25 * 0.02f * new ElveHero().Speed, local.transform.position.x, 3);

        Rigidbody2D rb = local.GetComponent<Rigidbody2D>();
        Input.SetKey(KeyCode.Space, true);
        Engine.Step();
        Input.SetKey(KeyCode.Space, false);
        Engine.Step();
        // One jump force for one 0.02 s step, less gravity: the host does not add it twice.
        Assert.Equal((450f * new ElveHero().Jump - 9.81f) * 0.02f, rb.velocity.y, 3);
        // Gravity is doubled during the jump, and by then the player is above y = 1.
        Scenes.Until(() => rb.gravityScale == 2f);
        Assert.True(local.transform.position.y > 1f);
        Scenes.Until(() => local.grounded && rb.velocity.y == 0f);
        Engine.Step();
        // One step after touching down, the player rests at y = 0 with gravity back to 1.
        Assert.Equal(0f, local.transform.position.y, 3);
        Assert.Equal(1f, rb.gravityScale);

        Transform spear = local.arrowSpawn.Find("Spear");
        foreach (float side in new[] { 1f, -1f })
        {
            Scenes.MouseAt(local.transform.position + new Vector3(5f * side, 0f, 0f));
            Engine.Step(2);
            // Facing flips the scale: a mouse to the right gives localScale.x -1, and the spear
            // sits 0.8 units on the mouse's side.
            Assert.Equal(-side, local.transform.localScale.x);
            Assert.Equal(0.8f * side, spear.position.x - local.transform.position.x, 3);
        }
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        // A left click sets the spear's Hit; a right click on the next step clears it and starts
        // the player's roll.
        Assert.True(spear.GetComponent<Animator>().GetBool("Hit"));
        Input.SetKey(KeyCode.Mouse0, false);
        Input.SetKey(KeyCode.Mouse1, true);
        Engine.Step();
        Assert.False(spear.GetComponent<Animator>().GetBool("Hit"));
        Assert.True(local.GetComponent<Animator>().GetBool("Rolling"));
    }

    [Fact]
    public void SmallHorizontalInputIsIgnoredAndGravityRequestsAreClamped()
    {
        Join(0);
        Input.SetAxis("Horizontal", 0.05f);
        Engine.Step(5);
        // Axis 0.05 is ignored, while 0.06 moves a full 0.02 × Speed, not a share scaled by the
        // axis.
        Assert.Equal(0f, local.transform.position.x);
        Input.SetAxis("Horizontal", 0.06f);
        Engine.Step();
        Assert.Equal(0.02f * new ElveHero().Speed, local.transform.position.x, 3);
        Rigidbody2D rb = local.GetComponent<Rigidbody2D>();
        Scenes.Command(local, "CmdChangeGravityScale", 5f);
        // Requested gravity scales are clamped to 1 through 2: 5 gives 2 and -3 gives 1.
        Assert.Equal(2f, rb.gravityScale);
        Scenes.Command(local, "CmdChangeGravityScale", -3f);
        Assert.Equal(1f, rb.gravityScale);
    }

    [Fact]
    public void TheKeyCountsInTheTeamChestOnlyAndTheOtherChestIgnoresIt()
    {
        Join();
        WaitForTheWarning();
        Walk(1f, () => local.transform.position.x > 0.8f);
        // Walking right past x = 0.8 picks up the key, which leaves the scene, and the blue chest
        // does not count it.
        Assert.True(local.PlayerGotKey);
        Assert.Null(GameObject.FindWithTag("Key"));
        Assert.Equal(0, scene.Game.BlueTeam.KeyInChest);
        Assert.False(scene.BlueChest.ChestAnimator.GetBool("1Key"));
        Walk(-1f, () => local.transform.position.x < -2f);
        // Back past x = -2, the red chest takes the key, shows one key and clears the carrier's
        // flag.
        Assert.Equal(1, scene.Game.RedTeam.KeyInChest);
        Assert.True(scene.RedChest.ChestAnimator.GetBool("1Key"));
        Assert.False(local.PlayerGotKey);
        // Leaving the chest and coming back adds no second key.
        Walk(1f, () => local.transform.position.x > -1f);
        Walk(-1f, () => local.transform.position.x < -2f);
        Assert.Equal(1, scene.Game.RedTeam.KeyInChest);
    }

    [Fact]
    public void AnEnemySpearKillsTheKeyCarrierAndAnAllySpearDoesNothing()
    {
        Join();
        WaitForTheWarning();
        Walk(1f, () => local.PlayerGotKey);
        Vector3 at = local.transform.position;
        // remotes[1] is red, an ally; standing 1.2 units away for a step, it neither moves the
        // carrier nor takes its key.
        remotes[1].transform.position = at + new Vector3(1.2f, 0f, 0f);
        Engine.Step();
        Assert.Equal(at.x, local.transform.position.x);
        Assert.True(local.PlayerGotKey);
        remotes[1].transform.position = new Vector3(-12f, 0f, 0f);
        remotes[0].transform.position = at + new Vector3(1.2f, 0f, 0f);
        System.IO.TextWriter output = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        // Console output is captured for one step so the "Dead!" lines can be counted, then
        // restored.
        System.Console.SetOut(log);
        Engine.Step();
        System.Console.SetOut(output);
        // The host dies once from one hit, not again through the command.
        Assert.Single(log.ToString().Split('\n'), line => line.Trim() == "Dead!");
        Assert.False(local.PlayerGotKey);
        // The carrier respawns at -8, the red spawn for PlayerId 0, at full life, and the key
        // returns to the scene.
        Assert.Equal(-8f, local.respawnPosition.x);
        Assert.Equal(local.respawnPosition.x, local.transform.position.x);
        Assert.Equal(new ElveHero().MaxLife, local.GetComponent<Health>().currentHealth);
        Assert.NotNull(GameObject.FindWithTag("Key"));
    }

    [Fact]
    public void UIManagerFadesAndMovesAndASecondOneDestroysItself()
    {
        scene = new GameScene();
        UIManager second = new GameObject("UIManager2").AddComponent<UIManager>();
        Image image = new GameObject("Panel", typeof(RectTransform)).AddComponent<Image>();
        RectTransform rect = (RectTransform)image.transform;
        Engine.Step();
        // The second UIManager is destroyed within the first step, so it compares false.
        Assert.False(second);
        UIManager.instance.FadeOut(image, 0.5f);
        Engine.Step(30);
        // Each 30 steps are 0.6 s, longer than the 0.5 s tweens, so each has finished: alpha 0,
        // then 0.4, then 1.
        Assert.Equal(0f, image.color.a, 2);
        UIManager.instance.Fade(image, 0.4f, 0.5f);
        UIManager.instance.MoveTo(rect, new Vector2(10f, 0f), 0.5f);
        Engine.Step(30);
        Assert.Equal(0.4f, image.color.a, 2);
        UIManager.instance.FadeIn(image, 0.5f);
        UIManager.instance.Moveby(rect, new Vector2(0f, 50f), 0.5f);
        Engine.Step(30);
        Assert.Equal(1f, image.color.a, 2);
        // MoveTo sets (10, 0) and Moveby then adds (0, 50), giving (10, 50).
        Assert.Equal((10f, 50f), ((float)System.Math.Round(rect.anchoredPosition.x, 2), (float)System.Math.Round(rect.anchoredPosition.y, 2)));
    }

    private static GameObject[] Shoot(MesagesScene test)
    {
        Scenes.MouseAt(test.Target.transform.position);
        Input.SetKey(KeyCode.Mouse0, true);
        Engine.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        // The 20 further steps let the arrow reach the target before arrows are found by tag.
        Engine.Step(20);
        return GameObject.FindGameObjectsWithTag("Arrow");
    }

    [Fact]
    public void MesagesSyncsTheFieldAimsOnEverySideShootsAndTogglesTheColour()
    {
        MesagesScene test = new MesagesScene(200f);
        Mesages cube = Scenes.Last<Mesages>();
        test.Field.text = "hello";
        Engine.Step();
        Assert.Equal("hello", cube.varToSync);
        foreach (Vector3 mouse in new[] { new Vector3(3f, 0f, 0f), new Vector3(0f, 3f, 0f), new Vector3(-3f, 0f, 0f), new Vector3(0f, -3f, 0f) })
        {
            Scenes.MouseAt(mouse);
            Engine.Step();
            Vector3 aim = cube.arrowSpawn.rotation * Vector3.right;
            // The mouse is 3 units out along one axis, so the expected aim is mouse / 3; for
            // example, (0, -3, 0) gives (0, -1).
            Assert.Equal((mouse.x / 3f, mouse.y / 3f), ((float)System.Math.Round(aim.x, 3), (float)System.Math.Round(aim.y, 3)));
        }
        // The host keeps the command's arrow and builds none in the client RPC.
        GameObject arrow = Assert.Single(Shoot(test));
        Assert.Equal(test.Target.transform, arrow.transform.parent);
        Assert.True((arrow.transform.rotation * Vector3.right).y > 0.2f);
        // The arrow sticks in the target as its child, points upward and takes 80 health.
        Assert.Equal(200f - 80f, test.Target.currentHealth);
        cube.ButtonRPC();
        Assert.Equal(Color.green, cube.cubeMat.material.color);
        cube.ButtonRPC();
        Assert.Equal(Color.yellow, cube.cubeMat.material.color);
    }

    [Fact]
    public void AnArrowIntoAHealthAtZeroTakesNothing()
    {
        MesagesScene test = new MesagesScene(0f);
        Assert.Single(Shoot(test));
        // An arrow is still made, and health already at zero stays at zero.
        Assert.Equal(0f, test.Target.currentHealth);
    }
}
