// The host's part of the Unity engine: builds the scene in code, calls each behaviour's Start once
// and Update every frame, and turns the commands read from standard input into mouse input and
// button clicks, one frame a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Drives a scene from standard input, one command and at most one frame per line, until input ends
// or Run returns false after a quit request. The Scene constructor resets the shared statics and
// builds ten screens on a canvas. It then adds a state machine pointed at those screens, a Game
// with one Shape per piece under Panel, and a sound toggle under Settings, and calls Start. Each
// frame advances Time.time by 0.02, calls Update on behaviours active in the hierarchy, and prints
// the active screens when they change.
Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null && scene.Run(line)) { }

public class Scene
{
    public readonly GameObject canvas = new GameObject("Canvas");
    public readonly StateMachine stateMachine;
    public readonly Game game;
    // In the order of their Update: the pieces before Game.
    readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    readonly Button soundButton;
    string shown;

    public Scene()
    {
        // Input, Time and Application are statics shared by every Scene, so they are cleared
        // before anything reads them.
        Input.mousePosition = Vector3.zero;
        Input.held = Input.pressed = Application.quitRequested = false;
        Time.time = 0;

        // Shown reads canvas children 0 to 9 by index, so these ten must stay the canvas's first
        // children in this order; index 8 (Panel) holds the pieces and index 6 (Settings) holds
        // the sound toggle.
        GameObject[] screens = new[] { "Menu", "Play", "Level1", "Level2", "Level3", "Credits", "Settings", "Score", "Panel", "Tuto" }
            .Select(name => Child(name, canvas)).ToArray();
        stateMachine = new GameObject("StateMachine").AddComponent<StateMachine>();
        stateMachine.canvas = canvas;
        stateMachine.stateMenu = screens[0];
        stateMachine.statePlay = screens[1];
        stateMachine.stateLevel1 = screens[2];
        stateMachine.stateLevel2 = screens[3];
        stateMachine.stateLevel3 = screens[4];
        stateMachine.stateCredits = screens[5];
        stateMachine.stateSettings = screens[6];
        stateMachine.stateTuto = screens[9];
        behaviours.Add(stateMachine);

        game = new GameObject("Game").AddComponent<Game>();
        game.shapes = new Shape[Game.nbrePieces];
        for (int i = 0; i < Game.nbrePieces; i++)
        {
            GameObject piece = new GameObject("Piece" + i);
            RectTransform rectTransform = piece.AddComponent<RectTransform>();
            rectTransform.size = new Vector2(40, 40);
            rectTransform.SetParent(screens[8].transform);
            // Pieces are stacked 120 apart: piece 0 sits at (150, 150) and piece 2 at (150, 390).
            rectTransform.position = new Vector3(150, 150 + 120 * i, 0);
            Shape shape = game.shapes[i] = piece.AddComponent<Shape>();
            // Only piece 4 is limited to the four listed angles; if Game.nbrePieces is 4 or less,
            // no piece is.
            if (i == 4)
            {
                shape.ModeRotation = Shape.modeRotation.SetAngle;
                shape.RotationAutorisee = new List<int> { 0, 45, 90, 135 };
            }
            behaviours.Add(shape);
        }
        behaviours.Add(game);

        GameObject sound = Child("Sound", screens[6]);
        soundButton = sound.AddComponent<Button>();
        sound.AddComponent<AudioSource>();
        behaviours.Add(sound.AddComponent<OnOffSound>());

        // StateMachine first, as Game.Start reads the panel that it sets.
        foreach (MonoBehaviour behaviour in new MonoBehaviour[] { stateMachine, game }.Concat(behaviours).Distinct())
        {
            // Distinct drops the repeated state machine and game, so each Start is called at most
            // once, in the order state machine, game, pieces, sound toggle.
            Call(behaviour, "Start");
        }
        ShowChanges();
    }

    /// <summary>
    /// One command, then one frame. Returns false once the player is to stop.
    /// </summary>
    public bool Run(string line)
    {
        // A blank line splits to nothing, so FirstOrDefault gives null and the default case prints
        // the help without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Cleared on every line, so after "down" GetMouseButtonDown is true for that frame only,
        // while held lasts until "up".
        Input.pressed = false;
        switch (words.FirstOrDefault())
        {
            case "move": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
            case "down": Input.held = Input.pressed = true; break;
            case "up": Input.held = false; break;
            // The frame adds its own 0.02 after this, so "wait 1" moves time on by 1.02.
            case "wait": Time.time += Number(words[1]); break;
            case "state": stateMachine.SetState(words[1]); break;
            case "restart": game.RestartLevel(); break;
            case "reset": game.ResetPosition(); break;
            case "quit": game.EscapeGame(); break;
            case "sound":
                soundButton.onClick.Invoke();
                Console.WriteLine("volume " + soundButton.GetComponent<AudioSource>().volume);
                break;
            default:
                Console.WriteLine("commands: move X Y, down, up, wait S, state NAME, restart, reset, quit, sound");
                return true;
        }
        // Checked before the frame, so once a command has set quitRequested no further Update runs
        // and the loop stops.
        if (Application.quitRequested)
        {
            return false;
        }

        Time.time += 0.02f;
        // Where is evaluated as the loop goes, so a behaviour whose object an earlier Update in
        // this frame deactivated is skipped.
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
        {
            Call(behaviour, "Update");
        }
        ShowChanges();
        return true;
    }

    // The names of the canvas children that are active, in canvas order.
    public string Shown() => string.Join(" ", Enumerable.Range(0, 10).Select(i => canvas.transform.GetChild(i).gameObject)
        .Where(screen => screen.activeInHierarchy).Select(screen => screen.name));

    void ShowChanges()
    {
        // shown starts null, so the first call, from the constructor, always prints.
        if (Shown() != shown)
        {
            shown = Shown();
            Console.WriteLine("shown: " + shown);
        }
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Invariant culture, so "1.5" parses the same under any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    // Start and Update are the behaviours' own private methods, called as the engine calls them.
    static void Call(MonoBehaviour behaviour, string method) =>
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
}
