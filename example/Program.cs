// The host's part: starts the menu scene, plays the commands typed on standard input, one a line,
// and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Builds the first scene through Scenes.Build and prints it, then plays one typed command per line
// until a command sets Engine.quit or input ends. A command that passes its checks advances frames
// and answers with the screen of active objects. A malformed line answers a one-line error and
// leaves the scene untouched.
Engine.Start(Scenes.Build);
Console.Write(Host.Screen());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    Console.Write(Host.Command(line));
}

public static class Host
{
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    // KEY [X Y], wait S or button METHOD; what it answers ends with the screen.
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the first becomes a number, or NaN when it does not parse in the
        // invariant culture, so the branches below reject bad arguments by testing for NaN.
        float[] point = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, invariant, out float v) ? v : float.NaN).ToArray();
        if (words.Length == 2 && words[0] == "wait" && !float.IsNaN(point[0]))
        {
            // Runs the nearest whole number of 0.02-second frames: wait 2.6 gives 130 frames,
            // while wait 0 or a negative time gives none.
            for (int frame = 0; frame < Math.Round(point[0] / Time.deltaTime); frame++)
            {
                Engine.Frame();
            }
        }
        else if (words.Length == 2 && words[0] == "button")
        {
            MethodInfo method = null;
            // Takes the first active MonoBehaviour whose own class declares a public parameterless
            // instance method of that name; inherited methods do not count, and method holds the
            // match because FirstOrDefault stops at the first hit.
            MonoBehaviour pressed = Engine.Active<MonoBehaviour>()
                .FirstOrDefault(b => (method = b.GetType().GetMethod(words[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)) != null);
            if (pressed == null)
            {
                return "no button calls " + words[1] + "\n";
            }
            method.Invoke(pressed, null);
            Engine.Frame();
        }
        else if (Enum.GetNames<KeyCode>().Contains(words.FirstOrDefault()) && (point.Length == 0 || point.Length == 2 && !point.Any(float.IsNaN)))
        {
            if (point.Length == 2)
            {
                // The mouse position persists, so later key-only commands still aim at the last
                // point.
                Input.mousePosition = new Vector3(point[0], point[1], 0);
            }
            Engine.Frame(Enum.Parse<KeyCode>(words[0]));
        }
        else
        {
            return "not a command: " + line + "\n";
        }
        return Screen();
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder(string.Format(invariant, "--- t={0:F2}\n", Time.time));
        // Lines follow the scene list's creation order; the suffixes mark a disabled renderer, a
        // playing particle system, a non-interactable button and a label's text.
        foreach (GameObject shown in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Vector3 position = shown.transform.position;
            screen.AppendFormat(invariant, "{0} {1:F2} {2:F2} {3:F2}", shown.name, position.x, position.y, position.z);
            screen.Append(shown.GetComponent<Renderer>()?.enabled == false ? " hidden" : "");
            screen.Append(shown.GetComponent<ParticleSystem>()?.isPlaying == true ? " playing" : "");
            screen.Append(shown.GetComponent<Button>()?.interactable == false ? " off" : "");
            screen.Append(shown.GetComponent<Text>() is Text text ? " \"" + text.text + "\"" : "");
            screen.AppendLine();
        }
        return screen.ToString();
    }
}
