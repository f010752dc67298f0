// The start: plays the engine's part. It registers the two scenes, loads the menu, then reads one
// command a line from stdin, runs the frames and prints what happened.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// Invariant culture lets float.Parse read a dot as the decimal point on any machine, and makes the
// F2 numbers in Status print with dots.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
SceneManager.Register(0, Scenes.Menu);
SceneManager.Register(1, Scenes.Arena);
var quit = false;
// EndGame reaches Application.Quit, which raises quitting; the flag stops the loop before the next
// line is read.
Application.quitting += () => quit = true;
// Starts the cursor at the centre of the 1920 × 1080 screen, where it maps onto the camera's own
// position.
Input.mousePosition = new Vector3(960, 540, 0);
SceneManager.LoadScene(0);
// LoadScene only records the index; the end of this frame builds the menu.
Engine.Step();

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A missing or non-numeric word throws here and ends in the usage line.
    float Number(int i) => float.Parse(words[i]);
    // Every exception lands in the catch. An empty line fails at words[0], and a command whose
    // object is not in the active scene, such as buy in the menu, fails on a null lookup; both
    // print the usage.
    try
    {
        switch (words[0])
        {
            case "move": Input.SetAxis("Horizontal", Number(1)); Input.SetAxis("Vertical", Number(2)); break;
            case "mouse": Input.mousePosition = new Vector3(Number(1), Number(2), 0); break;
            case "fire": Input.SetButton("Fire1", words[1] == "1"); break;
            // The wheel axis is held for exactly one frame, so each scroll command is read by one
            // frame only.
            case "scroll": Input.SetAxis("Mouse ScrollWheel", Number(1)); Engine.Step(); Input.SetAxis("Mouse ScrollWheel", 0); break;
            // wait 1 runs round(1 / 0.02) = 50 frames.
            case "wait": Engine.Run(Number(1)); Console.WriteLine(Status()); break;
            case "play": Buttons().PLAY(); break;
            case "load": Buttons().SceneLD(int.Parse(words[1])); break;
            case "reset": Buttons().ResetScene(); break;
            case "quit": Buttons().EndGame(); break;
            case "twitter": Buttons().Twitter(); break;
            case "buy": Object.FindObjectOfType<controls>().BuyModif(int.Parse(words[1])); break;
            case "next": Object.FindObjectOfType<spawner>().EndPause(); break;
            default: throw new FormatException();
        }
    }
    catch (Exception)
    {
        Console.WriteLine("usage: move X Y | mouse X Y | fire 1|0 | scroll N | wait S | play | load N | reset | quit | twitter | buy N | next");
    }
}

static screenMANA Buttons() => Object.FindObjectOfType<screenMANA>();

static string At(Transform t) => $"({t.position.x:F2}, {t.position.y:F2})";

static string Status()
{
    var head = $"scene {SceneManager.GetActiveScene().buildIndex} t={Time.time:F2}";
    var spawn = Object.FindObjectOfType<spawner>();
    // No running spawner means the menu scene, whose only state printed is the go parameter that
    // PLAY sets.
    if (spawn == null)
    {
        return $"{head} go {Buttons().ou.GetBool("go")}";
    }
    var player = Object.FindObjectOfType<controls>();
    var health = Object.FindObjectsOfType<TextMeshProUGUI>().First(t => t.name == "LivesText").text;
    // One digit per gun slot, for example 1010 when the first and third guns are owned.
    var owned = string.Concat(controls.gunHave.Select(have => have ? 1 : 0));
    var upgrades = player == null ? "- - - -" : $"{player.modif1_bulletSpeed} {player.modif2_damage} {player.modif3_shootSpeed} {player.modif4_multiShoot}";
    return $"{head} player {(player == null ? "gone" : At(player.transform))} health {health} gun {(player == null ? "-" : player.gunEquiped)}"
        + $" owned {owned} kills {spawn.KilledText.text} tokill {spawn.ToKillText.text} shop {(spawn.NexWaveShop.activeSelf ? "open" : "closed")}"
        + $" upgrades {upgrades} camera {At(Camera.main.transform)} zombie {Object.FindObjectsOfType<zombieAI>().Length}"
        + $" skeleton {Object.FindObjectsOfType<skeletonAI>().Length} mage {Object.FindObjectsOfType<mageAI>().Length}"
        + $" shadow {Object.FindObjectsOfType<shadowAI>().Length} bullets {Object.FindObjectsOfType<bullet>().Length}";
}
