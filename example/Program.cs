using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

// Plays the engine's part: builds the scenes, joins players, runs frames with scripted input and
// prints what the scripts did.
Console.WriteLine("== 1. Server, players joining");
GameScene scene = new GameScene();
Engine.Step();
Console.WriteLine($"StartServerAuto started the server: {NetworkServer.active}");
PlayerController2 local = scene.JoinLocal();
PlayerController2[] remotes = { scene.JoinRemote(12f), scene.JoinRemote(14f), scene.JoinRemote(16f) };
Engine.Step();
PlayerController2[] players = remotes.Prepend(local).ToArray();
foreach (PlayerController2 p in players)
{
    PlayerInfos infos = p.GetComponent<PlayerInfos>();
    Console.WriteLine($"{(p.isLocalPlayer ? "local " : "remote")} netId {p.GetComponent<NetworkIdentity>().netId}: team {infos.Team}, id {infos.id}, NetworkId {infos.NetworkId}, PlayerId {p.PlayerId}, colour {p.GetComponent<SpriteRenderer>().color}");
}
Health health = local.GetComponent<Health>();
Console.WriteLine($"local hero {local.character.HeroType.GetType().Name}: life {health.currentHealth}/{health.maxHealth}, life bar fill {health.lifeBar.fillAmount} colour {health.lifeBar.color}");

Console.WriteLine("== 2. Start, moves");
Console.WriteLine($"GameStart {scene.Game.GameStart}, warning {scene.Game.GameStartWarnTime:F2} s");
// The remote clients send CmdSetPlayerPos, as the local player does each physics step.
foreach (PlayerController2 p in remotes)
{
    Scenes.Command(p, "CmdSetPlayerPos");
}
Scenes.Until(() => GameObject.FindWithTag("Key"));
float keyTime = scene.Game.GetTime();
foreach (PlayerController2 p in players)
{
    Console.WriteLine($"{p.GetComponent<PlayerInfos>().Team} id {p.GetComponent<PlayerInfos>().id} stands at {p.transform.position}");
}
Input.SetAxis("Horizontal", 1f);
Engine.Step();
float held = local.transform.position.x;
Engine.Step(10);
Console.WriteLine($"Horizontal 1 during the warning ({scene.Game.GameStartWarnTime:F2} s left): x {held:F2} after 1 frame, {local.transform.position.x:F2} after 10 more, put back on Spawner each step");
Scenes.Until(() => scene.Game.GameStartWarnTime < 0f);
float x = local.transform.position.x;
Engine.Step(25);
Console.WriteLine($"after the warning, Horizontal 1 for 25 frames: x {x:F2} -> {local.transform.position.x:F2}");
Input.SetAxis("Horizontal", 0f);
Input.SetKey(KeyCode.Space, true);
Engine.Step();
Input.SetKey(KeyCode.Space, false);
Rigidbody2D rb = local.GetComponent<Rigidbody2D>();
float peak = 0f, fallingGravity = 0f;
int frames = Scenes.Until(() =>
{
    peak = Mathf.Max(peak, local.transform.position.y);
    fallingGravity = rb.velocity.y < 0f ? rb.gravityScale : fallingGravity;
    return local.grounded && rb.velocity.y == 0f;
});
Engine.Step();
Console.WriteLine($"Space: jump trigger {local.GetComponent<Animator>().GetBool("Jump")}, peak y {peak:F2}, gravity while falling {fallingGravity}, landed after {frames + 1} frames at y {local.transform.position.y:F2}, gravity {rb.gravityScale}");
foreach (float side in new[] { 1f, -1f })
{
    Scenes.MouseAt(local.transform.position + new Vector3(5f * side, 2f, 0f));
    Engine.Step(2);
    Vector3 spear = GameObject.FindGameObjectsWithTag("Spear").First(s => s.transform.root == local.transform).transform.position - local.transform.position;
    Console.WriteLine($"mouse {(side > 0 ? "right" : "left")} and up: scale x {local.transform.localScale.x}, arrowSpawn z {local.arrowSpawn.rotation.eulerAngles.z:F0}, spear at {spear}");
}
Animator spearAnimator = local.arrowSpawn.Find("Spear").GetComponent<Animator>();
Input.SetKey(KeyCode.Mouse0, true);
Engine.Step();
Console.WriteLine($"Mouse0 down: spear Hit {spearAnimator.GetBool("Hit")}");
Input.SetKey(KeyCode.Mouse0, false);
Engine.Step();
Console.WriteLine($"Mouse0 up: spear Hit {spearAnimator.GetBool("Hit")}");
Input.SetKey(KeyCode.Mouse1, true);
Engine.Step();
Input.SetKey(KeyCode.Mouse1, false);
Console.WriteLine($"Mouse1: Rolling {local.GetComponent<Animator>().GetBool("Rolling")}");

Console.WriteLine("== 3. The key, spears");
GameObject key = GameObject.FindWithTag("Key");
Console.WriteLine($"key {key.name} spawned at game time {keyTime:F2} s (KeyRespawnTime {scene.Game.KeyRespawnTime} s) at {key.transform.position}, activeKeyOnMap {scene.Spawner.activeKeyOnMap}");
Scenes.MouseAt(local.transform.position + new Vector3(20f, 0f, 0f));
Input.SetAxis("Horizontal", 1f);
frames = Scenes.Until(() => local.PlayerGotKey);
Input.SetAxis("Horizontal", 0f);
Engine.Step();
Console.WriteLine($"walked right {frames} frames to x {local.transform.position.x:F2}: PlayerGotKey {local.PlayerGotKey}, key left the map {!key}");
Vector3 at = local.transform.position;
remotes[1].transform.position = at + new Vector3(1.2f, 0f, 0f);
Engine.Step();
Console.WriteLine($"red spear on the local player: life {health.currentHealth}, x {local.transform.position.x:F2}, PlayerGotKey {local.PlayerGotKey}");
remotes[1].transform.position = new Vector3(-12f, 0f, 0f);
remotes[0].transform.position = at + new Vector3(1.2f, 0f, 0f);
Engine.Step();
Console.WriteLine($"blue spear on the local player: life {health.currentHealth}/{health.maxHealth}, at {local.transform.position} (respawn {local.respawnPosition}), PlayerGotKey {local.PlayerGotKey}, key back at {GameObject.FindWithTag("Key")?.transform.position}");
remotes[0].transform.position = new Vector3(12f, 0f, 0f);

Console.WriteLine("== 4. The chests");
Scenes.MouseAt(local.transform.position + new Vector3(20f, 0f, 0f));
Input.SetAxis("Horizontal", 1f);
Scenes.Until(() => local.PlayerGotKey);
Console.WriteLine($"walked right from the respawn to x {local.transform.position.x:F2}: PlayerGotKey {local.PlayerGotKey}");
Scenes.Until(() => local.transform.position.x > 0.8f);
Input.SetAxis("Horizontal", 0f);
Console.WriteLine($"spear in the blue chest: blue KeyInChest {scene.Game.BlueTeam.KeyInChest}, 1Key {scene.BlueChest.ChestAnimator.GetBool("1Key")}");
Scenes.MouseAt(local.transform.position + new Vector3(-20f, 0f, 0f));
Input.SetAxis("Horizontal", -1f);
Scenes.Until(() => scene.Game.RedTeam.KeyInChest > 0);
Input.SetAxis("Horizontal", 0f);
Console.WriteLine($"spear in the red chest at x {local.transform.position.x:F2}: red KeyInChest {scene.Game.RedTeam.KeyInChest}, keys {scene.RedChest.keys}, 1Key {scene.RedChest.ChestAnimator.GetBool("1Key")}, PlayerGotKey {local.PlayerGotKey}");
Scenes.MouseAt(local.transform.position + new Vector3(20f, 0f, 0f));
Input.SetAxis("Horizontal", 1f);
Scenes.Until(() => local.transform.position.x > -1f);
Scenes.MouseAt(local.transform.position + new Vector3(-20f, 0f, 0f));
Input.SetAxis("Horizontal", -1f);
Scenes.Until(() => local.transform.position.x < -2f);
Input.SetAxis("Horizontal", 0f);
Console.WriteLine($"out of the red chest and back in: red KeyInChest {scene.Game.RedTeam.KeyInChest}");

Console.WriteLine("== 5. UIManager");
Image image = new GameObject("Panel", typeof(RectTransform)).AddComponent<Image>();
RectTransform rect = (RectTransform)image.transform;
UIManager ui = UIManager.instance;
Console.Write($"alpha {image.color.a:F2}");
ui.FadeOut(image, 0.5f);
Engine.Step(30);
Console.Write($", FadeOut -> {image.color.a:F2}");
ui.FadeIn(image, 0.5f);
Engine.Step(30);
Console.Write($", FadeIn -> {image.color.a:F2}");
ui.Fade(image, 0.4f, 0.5f);
Engine.Step(30);
Console.WriteLine($", Fade to 0.4 -> {image.color.a:F2}");
Console.Write($"anchoredPosition {rect.anchoredPosition}");
ui.MoveTo(rect, new Vector2(10f, 0f), 0.5f);
Engine.Step(30);
Console.Write($", MoveTo (10, 0) -> {rect.anchoredPosition}");
ui.Moveby(rect, new Vector2(0f, 50f), 0.5f);
Engine.Step(30);
Console.WriteLine($", Moveby (0, 50) -> {rect.anchoredPosition}");

Console.WriteLine("== 6. Mesages");
MesagesScene test = new MesagesScene(200f);
Mesages cube = Scenes.Last<Mesages>();
test.Field.text = "hello";
Engine.Step();
Console.WriteLine($"server field \"hello\": varToSync \"{cube.varToSync}\", field \"{test.Field.text}\"");
foreach (Vector3 side in new[] { new Vector3(3f, 0f, 0f), new Vector3(0f, 3f, 0f), new Vector3(-3f, 0f, 0f), new Vector3(0f, -3f, 0f) })
{
    Scenes.MouseAt(side);
    Engine.Step();
    Console.WriteLine($"mouse at {side}: arrowSpawn z {cube.arrowSpawn.rotation.eulerAngles.z:F0}");
}
Scenes.MouseAt(test.Target.transform.position);
Input.SetKey(KeyCode.Mouse0, true);
Engine.Step(2);
Input.SetKey(KeyCode.Mouse0, false);
GameObject[] arrows = GameObject.FindGameObjectsWithTag("Arrow");
Console.WriteLine($"Mouse0: arrows {arrows.Length}, at {arrows[0].transform.position} turned to z {arrows[0].transform.rotation.eulerAngles.z:F1} along velocity {arrows[0].GetComponent<Rigidbody2D>().velocity}");
Scenes.Until(() => arrows.All(a => a.transform.parent));
Engine.Step();
Console.WriteLine($"arrows stuck in {arrows[0].transform.parent.name} at {arrows[0].transform.position}, rigidbody left {(bool)arrows[0].GetComponent<Rigidbody2D>()}; target life 200 -> {test.Target.currentHealth}, bar {test.Target.lifeBar.fillAmount:F2}");
Color before = cube.cubeMat.material.color;
cube.ButtonRPC();
Color once = cube.cubeMat.material.color;
cube.ButtonRPC();
Console.WriteLine($"ButtonRPC: {before} -> {once} -> {cube.cubeMat.material.color}");
before = cube.cubeMat.material.color;
cube.ButtonCommand();
Console.WriteLine($"ButtonCommand on the host: {before} -> {cube.cubeMat.material.color} (the host uses ButtonRPC)");
