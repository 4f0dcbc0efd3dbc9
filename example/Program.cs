// The start: a console host that does the engine's part for the scripts in src/. It opens MenuScene,
// then reads one command a line and turns it into a tap, a key, a tilt, a contact in the ring, a wait
// or a look at the screen, each followed by a frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static int logShown;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Opens MenuScene and runs its first frame.</summary>
    public static void Start()
    {
        Scenes.Register();
        Application.LoadLevel("MenuScene");
        Engine.Frame();
        Engine.Frame();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        string problem = Read(words, ref frames);
        if (problem != null)
        {
            Console.WriteLine(problem);
            return;
        }
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    /// <summary>Carries out a command; what is wrong with it, or null.</summary>
    static string Read(string[] words, ref int frames)
    {
        string verb = words.FirstOrDefault();
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        if (verb == "click" && words.Length == 2) return Click(words[1]);
        if (verb == "hit" && words.Length == 3) return Hit(words[1], words[2]);
        if (verb == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key)) Input.keysDown.Add(key);
        else if (verb == "tilt" && words.Length == 4 && !numbers.Any(float.IsNaN)) Input.acceleration = new Vector3(numbers[0], numbers[1], numbers[2]);
        else if (verb == "wait" && words.Length == 2 && numbers[0] >= 0) frames = (int)Math.Ceiling(numbers[0] / Engine.step);
        else if (verb == "show" && words.Length == 1) Show();
        else return "can't read: " + string.Join(" ", words);
        return null;
    }

    /// <summary>As a button's OnClick: the fighter screen's OnBtnClick gets the button, and a script's On[NAME]Click runs.</summary>
    static string Click(string name)
    {
        GameObject button = Find(name);
        MonoBehaviour[] scripts = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
        CharacterSelectionScript selection = scripts.OfType<CharacterSelectionScript>().FirstOrDefault();
        MonoBehaviour[] handlers = scripts.Where(s => s.GetType().GetMethod("On" + name + "Click") != null).ToArray();
        if ((button == null || selection == null) && handlers.Length == 0) return "nothing to tap here: " + name;
        if (button != null) selection?.SendMessage("OnBtnClick", button);
        foreach (MonoBehaviour handler in handlers) handler.SendMessage("On" + name + "Click");
        return null;
    }

    /// <summary>An active object by name, or by a path of names from one (Character3/TickMark).</summary>
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        Transform found = GameObject.Find(names[0])?.transform;
        foreach (string name in names.Skip(1)) found = found?.Find(name);
        return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
    }

    static string Hit(string fighterName, string colliderName)
    {
        GameObject fighter = GameObject.Find(fighterName), other = GameObject.Find(colliderName);
        Collider2D ours = fighter?.GetComponent<Collider2D>(), theirs = other?.GetComponent<Collider2D>();
        if (fighter?.rigidbody2D == null || theirs == null) return "no fighter " + fighterName + " or collider " + colliderName + " here";
        // As in the engine, colliders that are off or triggers make no contact.
        if (ours.enabled && theirs.enabled && !ours.isTrigger && !theirs.isTrigger) fighter.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other });
        else Console.WriteLine("no contact");
        return null;
    }

    static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevelName + ", time scale " + Time.timeScale + ", stars: my team " + GameManagerScript.myTeamStarsCount + ", opponents " + GameManagerScript.opponentTeamStarsCount);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.rigidbody2D == null))
        {
            string name = (go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name + ": ";
            Image image = go.GetComponent<Image>();
            Text text = go.GetComponent<Text>();
            if (image != null && image.enabled && image.sprite != null) Console.WriteLine(name + image.sprite.name);
            if (text != null && text.enabled && text.text != "") Console.WriteLine(name + text.text);
        }
        foreach (Rigidbody2D body in UnityEngine.Object.FindObjectsOfType<Rigidbody2D>())
        {
            Console.WriteLine(body.name + ": " + body.GetComponent<Image>().sprite?.name + ", mass " + body.mass + ", velocity " + body.velocity + ", position " + body.transform.position + ", rotation " + body.transform.rotation.eulerAngles);
        }
        string log = GameObject.Find("GUILogs")?.GetComponent<DEBUG>().msg ?? "";
        Console.Write(log.Substring(logShown));
        logShown = log.Length;
    }
}
