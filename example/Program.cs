// Plays Unity's part for the scripts in src/: reads one command a line from standard input and
// delivers it as a scene load, a click, a trigger, an OnGUI button or time passing.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Usage = "commands: load Menu|Level, click OBJECT METHOD [NUMBER], enter TRIGGER OBJECT, exit TRIGGER OBJECT, gui LABEL, wait SECONDS";

    public static void Main()
    {
        Engine.BuildScene = Scenes.Build;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Command(line.Split(' '), line)) Console.WriteLine(Usage);
            }
            catch (FormatException)
            {
                Console.WriteLine(Usage);
            }
            catch (Exception e)
            {
                // Unity logs a script's exception and plays on.
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static bool Command(string[] words, string line)
    {
        switch (words[0])
        {
            case "load" when words.Length == 2:
                SceneManager.LoadScene(words[1]);
                Engine.Run(0);
                return true;
            case "click" when words.Length == 3 || words.Length == 4:
                Find(words[1]).SendMessage(words[2], words.Length == 4 ? int.Parse(words[3]) : null);
                return true;
            case "enter" or "exit" when words.Length == 3:
                Find(words[1]).SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find(words[2]).GetComponent<Collider>());
                return true;
            case "gui" when words.Length > 1:
                Engine.Press(line.Substring(4));
                return true;
            case "wait" when words.Length == 2:
                Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
        }
        return false;
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new FormatException();
    }
}
