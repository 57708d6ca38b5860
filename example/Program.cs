using System;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZENDARIX;

/// <summary>
/// Does Unity's part: loads the lobby, then reads lines from standard input and runs a second of frames after each.
/// </summary>
public static class Program
{
    const string Help = @"Commands:
  click OBJECT METHOD   press a button: the public METHOD on the object named OBJECT
  type OBJECT TEXT      type TEXT into the input field OBJECT
  key NAME              press Tab or Return
  drag ID TARGETID      drag the object holding UniqueID ID onto the one holding TARGETID
  rightclick ID         right-click the object holding UniqueID ID
  join NAME, leave NAME another player enters or leaves the room
  wait SECONDS          let the game run
  show                  every active object that shows text or holds a UniqueID
  help, quit";

    public static void Main()
    {
        Start();
        Console.WriteLine(Help);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Lobby");
        for (int i = 0; i < 1 / Time.deltaTime; i++) Engine.RunFrame();
    }

    static GameObject Find(string name) => Engine.ActiveObjects().First(go => go.name == name);

    static Vector3 Position(string id) => UniqueIDHolder.allHolders[int.Parse(id)].transform.position;

    /// <summary>Carries out one command, then runs a second of frames (or as many as wait asks for).</summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float seconds = 1;
        try
        {
            switch (words[0])
            {
                case "click":
                    Component target = Find(words[1]).GetComponents<Component>().First(c => c.GetType().GetMethod(words[2]) != null);
                    target.GetType().GetMethod(words[2]).Invoke(target, null);
                    break;
                case "type":
                    TMP_InputField field = Find(words[1]).GetComponent<TMP_InputField>();
                    field.Select();
                    field.text = words.Length > 2 ? words[2] : "";
                    break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                case "drag": EventSystem.Drag(Position(words[1]), Position(words[2])); break;
                case "rightclick": EventSystem.RightClick(Position(words[1])); break;
                case "join": PhotonNetwork.AddOtherPlayer(words[1]); break;
                case "leave": PhotonNetwork.RemoveOtherPlayer(words[1]); break;
                case "wait": seconds = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture); break;
                case "show": Show(); return;
                case "quit": Application.Quit(); return;
                default: Console.WriteLine(Help); return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Could not do that: " + (e.InnerException ?? e).Message);
        }
        for (int i = 0; i < seconds / Time.deltaTime && !Application.quitRequested; i++) Engine.RunFrame();
    }

    static void Show()
    {
        foreach (GameObject go in Engine.ActiveObjects())
        {
            string text = go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<TMP_InputField>()?.text;
            UniqueIDHolder holder = go.GetComponent<UniqueIDHolder>();
            Sprite sprite = go.GetComponent<Image>()?.sprite;
            if (string.IsNullOrEmpty(text) && holder == null && sprite == null) continue;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            Console.WriteLine(path + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", " ") + "\"")
                + (holder == null ? "" : " [ID " + holder.UniqueID + "]") + (sprite == null ? "" : " [" + sprite.name + "]"));
        }
    }
}
