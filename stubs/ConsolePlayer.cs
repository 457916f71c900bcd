// Stand-in for the Unity player's loop: runs frames of 1/30 s as console commands ask and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        /// <summary>
        /// Every frame advances a fixed 1/30 s, unlike the Unity player, where deltaTime follows
        /// the real time between frames.
        /// </summary>
        const float c_frame = 1 / 30f;

        /// <summary>
        /// One frame and the screen, then one line a command: click PATH, type PATH TEXT, wait SECONDS,
        /// ad watch|skip|none, quit. Each command is followed by one frame and the screen.
        /// </summary>
        public static void Run(TextReader input)
        {
            __Frame();
            __PrintScreen();
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "click" && words.Length == 2)
                {
                    Button button = __Find<Button>(words[1]);
                    button?.onClick.Invoke();
                }
                else if (words[0] == "type" && words.Length >= 2)
                {
                    InputField field = __Find<InputField>(words[1]);
                    if (field != null)
                    {
                        field.text = words.Length == 3 ? words[2] : "";
                        // Fired here by hand, whereas in Unity setting text from code raises only
                        // onValueChanged, not onEndEdit.
                        field.onEndEdit.Invoke(field.text);
                    }
                }
                else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    for (int i = (int)Math.Round(seconds / c_frame); i > 0; i--)
                        __Frame();
                }
                else if (words[0] == "ad" && words.Length == 2 && (words[1] == "watch" || words[1] == "skip" || words[1] == "none"))
                    lygame.LyAds.videoMode = words[1];
                else
                    Console.WriteLine("unknown command: " + line.Trim());
                __Frame();
                __PrintScreen();
            }
        }

        static void __Frame()
        {
            Time.unscaledDeltaTime = c_frame;
            Time.deltaTime = c_frame * Time.timeScale;
            MonoBehaviour.__RunFrame();
        }

        /// <summary>Every active node under the UI root "Canvas", with its path.</summary>
        static List<(string path, GameObject node)> __Nodes()
        {
            List<(string, GameObject)> nodes = new List<(string, GameObject)>();
            GameObject canvas = GameObject.s_roots.FirstOrDefault(g => g.name == "Canvas");
            if (canvas != null)
                __Walk(canvas.transform, "", nodes);
            return nodes;
        }

        static void __Walk(Transform t, string path, List<(string, GameObject)> nodes)
        {
            foreach (Transform child in t.m_children.Where(c => c.gameObject.activeSelf))
            {
                string childPath = path + child.gameObject.name;
                nodes.Add((childPath, child.gameObject));
                __Walk(child, childPath + "/", nodes);
            }
        }

        static T __Find<T>(string path) where T : Component
        {
            T found = __Nodes().Where(n => n.path == path || n.path.EndsWith("/" + path)).Select(n => n.node.GetComponent<T>()).LastOrDefault(c => c != null);
            if (found == null)
                Console.WriteLine("no active " + typeof(T).Name + " at " + path);
            return found;
        }

        static void __PrintScreen()
        {
            Console.WriteLine("--- screen");
            foreach ((string path, GameObject node) in __Nodes())
            {
                Text text = node.GetComponent<Text>();
                Image image = node.GetComponent<Image>();
                InputField field = node.GetComponent<InputField>();
                if (text != null)
                    Console.WriteLine(path + " = " + text.text.Replace("\n", "\\n"));
                if (node.GetComponent<Button>() != null)
                    Console.WriteLine(path + " [button]");
                if (field != null)
                    Console.WriteLine(path + " [input " + field.text + "]");
                if (image != null && image.fillAmount < 1)
                    Console.WriteLine(path + " [fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]");
            }
        }
    }
}
