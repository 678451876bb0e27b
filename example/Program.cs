// The start: does the Unity host's part for the game's scripts. It builds the menu (scene 0) and
// the game (scene 1) in code, runs frames of 0.02 s and plays them from lines typed on standard
// input, reporting what the physics engine would: landings, touches and falls.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Each Host.Frame gets this as Time.deltaTime, so a count of frames is a count of fiftieths of
    /// a second: "wait 50" plays one second.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// 0 while the menu is built, 1 for the game; Run uses it to refuse the other scene's commands,
    /// and Status uses it to choose its form.
    /// </summary>
    public static int scene;
    /// <summary>
    /// Each scene build overwrites only the fields it makes. After the menu loads, the game fields
    /// still point at the last game's objects, which Host.Load has taken out of the scene's roots.
    /// </summary>
    public static GameObject player, groundLayer, generator, helpMenu, guideText, pauseCanvas, gameOverCanvas, decoration, dragable;
    /// <summary>
    /// Set by both builds: to the menu object in scene 0 and to the game-over canvas's controller
    /// in scene 1, so "start" and "quit" reach whichever buttons the current scene has.
    /// </summary>
    public static MenuController menu;
    public static ESCMenuController escMenu;
    public static UIController hud;
    public static TextMeshProUGUI gameOverText;

    /// <summary>
    /// Prints the first status, then one status line for each input line, until standard input ends
    /// or the quit button has set Application.quitRequested.
    /// </summary>
    public static void Main()
    {
        Begin();
        Console.WriteLine(Status());
        string _line;
        while (!Application.quitRequested && (_line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(_line));
        }
    }

    /// <summary>
    /// The builders take build indices 0 and 1, so a scene load asked for during a frame calls the
    /// matching one when the host runs it at the frame's end. The menu is built at once, before any
    /// frame.
    /// </summary>
    public static void Begin()
    {
        Host.scenes = new Action[] { BuildMenu, BuildGame };
        Host.Load(0);
    }

    public static void BuildMenu()
    {
        scene = 0;
        Camera();
        menu = new GameObject("Menu").AddComponent<MenuController>();
        decoration = new GameObject("Decoration");
        var _drift = decoration.AddComponent<MoveDown>();
        _drift.source = new Vector3(0, 5, 0);
        _drift.destination = new Vector3(0, -5, 0);
        decoration.transform.localPosition = _drift.source;
        dragable = new GameObject("Dragable");
        dragable.AddComponent<Dragable>();
    }

    public static void BuildGame()
    {
        scene = 1;
        Camera().AddComponent<CameraController>();
        // Made before the player so that the PlayerController can be handed it below; its contents
        // are added after the HUD.
        gameOverCanvas = new GameObject("Game Over Canvas");
        player = new GameObject("Player");
        player.transform.position = new Vector3(0, -2, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<EnergyController>();
        player.AddComponent<ScoreController>();
        var _jumpable = player.AddComponent<Jumpable>();
        _jumpable.force = new Vector2(0, 500);
        _jumpable.jumpAudio = new AudioClip { name = "jump" };
        var _playerController = player.AddComponent<PlayerController>();
        _playerController.EnergyConsumptionNumber = 1;
        _playerController.EnergyConsumptionTimeInterval = 0.2f;
        _playerController.InjuryAudioClip = new AudioClip { name = "injury" };
        _playerController.HitGroundClip = new AudioClip { name = "hit ground" };
        _playerController.GameOverCanvas = gameOverCanvas;
        var _movable = player.AddComponent<Movable>();
        _movable.maxVelocity = 5;
        _movable.forceCoefficient = 50;

        // Built with no parent, so it is a root of the scene, the only layer given a Floor, and
        // the one Levels puts first.
        groundLayer = Layer("Ground Layer", null, false);
        groundLayer.GetComponent<LevelController>().groundLevel = true;
        generator = new GameObject("Layer Generator");
        var _generator = generator.AddComponent<LayerGenerator>();
        _generator.player = player;
        _generator.groundLayer = groundLayer;
        var _prefabs = new GameObject("Prefabs");
        // Inactive, so the templates under it never Start or Update: the host only runs scripts in
        // the active hierarchy. Because they have a parent, Layer gives them no Floor.
        _prefabs.SetActive(false);
        _generator.layer = Layer("Layer", _prefabs, false);
        _generator.bonusLayer = Layer("Bonus Layer", _prefabs, true);

        var _hud = new GameObject("HUD");
        hud = _hud.AddComponent<UIController>();
        hud.player = player;
        hud.energyText = Child("Energy Text", _hud).AddComponent<Text>();
        hud.scoreText = Child("Score Text", _hud).AddComponent<Text>();
        guideText = Child("Guide Text", _hud);
        _hud.AddComponent<Hide>().guideText = guideText;
        pauseCanvas = new GameObject("Pause Canvas");
        helpMenu = Child("Help Menu", pauseCanvas);
        // Deactivated after the help menu is attached, so the whole pause screen, help menu
        // included, starts hidden.
        pauseCanvas.SetActive(false);
        // Kept on the HUD, which stays active, rather than on the pause canvas, whose scripts
        // would never Update to see Escape while it is inactive.
        escMenu = _hud.AddComponent<ESCMenuController>();
        escMenu.canvas = pauseCanvas;
        escMenu.player = player;
        escMenu.helpMenu = helpMenu;
        escMenu.layerGenerator = generator;

        var _gameOver = gameOverCanvas.AddComponent<GameOverController>();
        _gameOver.player = player;
        _gameOver.gameOverText = Child("Game Over Text", gameOverCanvas);
        gameOverText = _gameOver.gameOverText.AddComponent<TextMeshProUGUI>();
        // Replaces the menu of scene 0. While the canvas is inactive, Run answers "start" and
        // "quit" with "no button shows".
        menu = gameOverCanvas.AddComponent<MenuController>();
        gameOverCanvas.SetActive(false);
    }

    private static GameObject Camera()
    {
        // The tag is what Camera.main looks for; a z of -10 puts the camera in front of the scene.
        var _camera = new GameObject("Main Camera") { tag = "MainCamera" };
        _camera.AddComponent<UnityEngine.Camera>();
        _camera.transform.position = new Vector3(0, 0, -10);
        return _camera;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        var _child = new GameObject(name);
        // A null parent makes the child a root of the loaded scene.
        _child.transform.parent = parent?.transform;
        return _child;
    }

    // A layer: its platform "Ground" with a child tagged Ground, then (on the ground layer) the
    // floor, an enemy or a battery, and the hint with its arrow.
    private static GameObject Layer(string name, GameObject parent, bool bonus)
    {
        var _layer = Child(name, parent);
        var _level = _layer.AddComponent<LevelController>();
        _level.bonusLevel = bonus;
        _level.platform = Child("Ground", _layer);
        // The tagged child is what "land" sends as the object touched, taken as the platform's
        // first child.
        Child("Ground Top", _level.platform).tag = "Ground";
        if (parent == null)
        {
            Child("Floor", _layer);
        }
        // On a bonus layer the Enemy field holds the battery. The tag is what "stomp", "hit" and
        // "battery" check before touching it.
        _level.Enemy = Child(bonus ? "Battery" : "Enemy", _layer);
        _level.Enemy.tag = bonus ? "Battery" : "Enemy";
        if (bonus)
        {
            // A battery gets only a collider, which "battery" sends with OnTriggerEnter2D. An
            // enemy instead gets a body that the host moves by its velocity.
            _level.Enemy.AddComponent<Collider2D>();
        }
        else
        {
            _level.Enemy.AddComponent<Rigidbody2D>();
            _level.Enemy.AddComponent<MoveWithoutMomentum>();
            _level.Enemy.AddComponent<EnemyController>().killAudio = new AudioClip { name = "kill" };
        }
        var _hint = Child("Hint", _layer);
        var _arrow = Child("Arrow", _hint);
        _arrow.AddComponent<SpriteRenderer>();
        _hint.AddComponent<ArrowBlink>().arrow = _arrow;
        return _layer;
    }

    /// <summary>
    /// Splits the line into a command and a count, and refuses commands of the other scene. It then
    /// sets keys or sends the messages the physics engine would, plays the frames and returns the
    /// status. For example, "right 20" holds the right arrow for 20 frames (0.4 s) and then lets it
    /// go.
    /// </summary>
    public static string Run(string line)
    {
        var _words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty line waits one frame.
        var _command = _words.FirstOrDefault() ?? "wait";
        // A missing or non-numeric count is 1; a count of 0 or less plays no frames.
        var _count = int.TryParse(_words.ElementAtOrDefault(1), out var _number) ? _number : 1;
        var _frames = 1;
        // && binds tighter than ||, so the menu takes only start, quit, wait and drag, and the
        // game takes everything but drag.
        if (scene == 0 && !(_command is "start" or "quit" or "wait" or "drag") || scene == 1 && _command == "drag")
        {
            return "not in this scene: " + _command + " | " + Status();
        }
        switch (_command)
        {
            case "start":
            case "quit":
                if (!menu.gameObject.activeInHierarchy)
                {
                    return "no button shows | " + Status();
                }
                if (_command == "quit")
                {
                    // Quitting still plays the default single frame.
                    menu.QuitGame();
                    break;
                }
                menu.StartGame();
                // Three frames rather than one, so that the scene load the button asks for is
                // followed by frames in which the new scene's scripts Start and Update. The host
                // carries out that load at the end of a frame.
                _frames = 3;
                break;
            case "left":
            case "right":
                // Held for every frame of the command and cleared after them; Input.GetAxisRaw
                // then reads +1 for right and -1 for left.
                Input.held.Add(_command == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
                _frames = _count;
                break;
            case "wait":
                _frames = _count;
                break;
            case "jump":
            case "esc":
            case "shift":
                // A pressed key lasts one frame, since Host.Frame clears pressed at its end, so
                // each of these acts once.
                Input.pressed.Add(_command == "jump" ? KeyCode.Space : _command == "esc" ? KeyCode.Escape : KeyCode.LeftShift);
                break;
            // Does what the pause menu's resume would: reactivates the player and the generator
            // that pausing deactivated, then hides the menu.
            case "resume":
                pauseCanvas.SetActive(false);
                player.SetActive(true);
                generator.SetActive(true);
                escMenu.SetMenuActive(false);
                break;
            case "land":
                // With a number, the layer of that number; otherwise the one above the player's.
                // From layer 0, "land" targets layer 1.
                var _target = Level(_words.Length > 1 ? _count : player.GetComponent<PlayerController>().levelNum + 1);
                if (_target == null || _target.platform == null)
                {
                    return "no platform there | " + Status();
                }
                // The platform's top is taken as half a unit above its centre, and the player's
                // centre as half a unit above that. Velocity is zeroed, as a landing stops the
                // fall.
                var _top = _target.platform.transform.position + new Vector3(0, 0.5f, 0);
                player.transform.position = _top + new Vector3(0, 0.5f, 0);
                player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // An upward normal at the top marks a landing from above, as the physics engine
                // would report it.
                player.SendMessage("OnCollisionEnter2D", new Collision2D(_target.platform.transform.GetChild(0).gameObject, new ContactPoint2D { normal = new Vector2(0, 1), point = _top }));
                break;
            case "stomp":
            case "hit":
            case "battery":
                // Only the enemy or battery of the player's current layer can be touched.
                var _touched = Level(player.GetComponent<PlayerController>().levelNum)?.Enemy;
                var _tag = _command == "battery" ? "Battery" : "Enemy";
                // A destroyed enemy compares equal to null through the engine's == operator, so
                // one already killed or taken is refused here.
                if (_touched == null || !_touched.activeInHierarchy || !_touched.CompareTag(_tag))
                {
                    return "no " + _tag.ToLower() + " to touch | " + Status();
                }
                var _center = _touched.transform.position;
                if (_command == "battery")
                {
                    player.SendMessage("OnTriggerEnter2D", _touched.GetComponent<Collider2D>());
                    break;
                }
                // A stomp touches from above, with an upward normal at the top; a hit touches from
                // the side, with a sideways normal at the right edge.
                var _contact = _command == "stomp"
                    ? new ContactPoint2D { normal = new Vector2(0, 1), point = _center + new Vector3(0, 0.5f, 0) }
                    : new ContactPoint2D { normal = new Vector2(1, 0), point = _center + new Vector3(0.5f, 0, 0) };
                player.SendMessage("OnCollisionEnter2D", new Collision2D(_touched, _contact));
                break;
            case "fall":
                // Drops the player eleven units at once, where a fall would otherwise take frames
                // of gravity.
                player.transform.position -= new Vector3(0, 11, 0);
                break;
            case "drag":
                dragable.SendMessage("OnMouseDown");
                // The cursor sits at the given X and Y for the frames between press and release. Y
                // is 0 if missing; X is 1, by the count's default.
                Input.mousePosition = new Vector3(_count, int.TryParse(_words.ElementAtOrDefault(2), out var _y) ? _y : 0, 0);
                break;
            default:
                return "commands: start, quit, left N, right N, wait N, jump, esc, shift, resume, land N, stomp, hit, battery, fall, drag X Y | " + Status();
        }
        Frames(_frames);
        // So the next command starts with no key held.
        Input.held.Clear();
        if (_command == "drag")
        {
            // Released only after the frames, so the object follows the cursor while they run.
            dragable.SendMessage("OnMouseUp");
        }
        return Status();
    }

    public static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            Host.Frame(FrameTime);
        }
    }

    // The ground layer and the generated ones.
    public static IEnumerable<LevelController> Levels()
    {
        // The ground layer first, then the generator's children in child order. A layer destroyed
        // at the end of a frame is detached from its parent and drops out.
        return Enumerable.Range(0, generator.transform.childCount)
            .Select(i => generator.transform.GetChild(i).GetComponent<LevelController>())
            .Prepend(groundLayer.GetComponent<LevelController>());
    }

    /// <summary>
    /// Null when no listed layer has that number, such as one already destroyed.
    /// </summary>
    public static LevelController Level(int number) => Levels().FirstOrDefault(l => l.levelNum == number);

    /// <summary>
    /// The arrow under that layer's Hint; null when the layer is not listed.
    /// </summary>
    public static GameObject Arrow(int number) => Level(number)?.transform.Find("Hint").GetComponent<ArrowBlink>().arrow;

    public static string Status()
    {
        // The menu has no player, so its status shows only the two moving objects.
        if (scene == 0)
        {
            return "scene 0 | decoration " + Position(decoration) + " | dragable " + Position(dragable);
        }
        var _levelNum = player.GetComponent<PlayerController>().levelNum;
        // The arrow reported is that of the layer above the player, the one to land on next.
        var _arrow = Arrow(_levelNum + 1);
        // Any colour other than green or yellow is reported as red.
        var _color = hud.energyText.color;
        var _fields = new[]
        {
            "scene 1",
            "layer " + _levelNum,
            "energy " + player.GetComponent<EnergyController>().Energy(),
            "score " + player.GetComponent<ScoreController>().GetScore(),
            "best " + PlayerPrefs.GetInt("MaxScore"),
            "player " + Position(player),
            "camera " + Position(UnityEngine.Camera.main.gameObject),
            "layers " + string.Join(",", Levels().Select(l => l.levelNum)),
            "hud " + Quote(hud.energyText.text) + " " + (_color == Color.green ? "green" : _color == Color.yellow ? "yellow" : "red") + " " + Quote(hud.scoreText.text),
            "arrow " + (_arrow == null ? "none" : OnOff(_arrow.activeInHierarchy && _arrow.GetComponent<SpriteRenderer>().enabled)),
            "guide " + OnOff(guideText.activeSelf),
            "pause " + OnOff(pauseCanvas.activeSelf),
            "game over " + (gameOverCanvas.activeSelf ? "on" + (gameOverText.text == null ? "" : " " + Quote(gameOverText.text)) : "off"),
        };
        return string.Join(" | ", _fields);
    }

    private static string Position(GameObject gameObject)
    {
        var _position = gameObject.transform.position;
        // Invariant culture keeps the decimal point a dot whatever the machine's locale, giving
        // for example "0.00,-2.00".
        return FormattableString.Invariant($"{_position.x:0.00},{_position.y:0.00}");
    }

    /// <summary>
    /// Newlines become spaces so that each status stays on one output line; null text prints as two
    /// quotes.
    /// </summary>
    private static string Quote(string text) => "\"" + text?.Replace("\n", " ") + "\"";

    private static string OnOff(bool on) => on ? "on" : "off";
}
