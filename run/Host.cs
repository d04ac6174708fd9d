// The host example: does the Unity player's part for the game - builds scenes, runs frames, takes the player's
// input as typed commands and shows the active UI as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Run
{
    /// <summary>The player loop as commands: show, click PATH, key NAME, wait SECONDS, quit.</summary>
    public sealed class Host
    {
        private readonly TextWriter output;
        private bool quit;

        public Host(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>True after `quit` or Application.Quit.</summary>
        public bool Finished => quit || EngineLoop.QuitRequested;

        /// <summary>Loads the loader scene and runs frames until the next scene has started (or quit, or 60 s).</summary>
        public void Boot()
        {
            EngineLoop.LoadScene("LoaderScene");
            for (int i = 0; i < 60 * FrameRate && !Finished && EngineLoop.ActiveScene == "LoaderScene"; i++)
            {
                EngineLoop.RunFrame();
            }
            if (!Finished)
            {
                EngineLoop.RunFrame();
            }
        }

        private static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

        /// <summary>Runs one command line, then one frame (`wait` runs its own frames).</summary>
        public void Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "":
                    return;
                case "quit":
                    quit = true;
                    return;
                case "show":
                    Show();
                    break;
                case "click":
                    Click(arg);
                    break;
                case "key":
                    if (Enum.TryParse(arg, true, out KeyCode key) && Enum.IsDefined(key))
                    {
                        EngineLoop.PressKey(key);
                    }
                    else
                    {
                        output.WriteLine("unknown key: " + arg);
                    }
                    break;
                case "wait":
                    if (!double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                    {
                        output.WriteLine("wait needs seconds: " + arg);
                        return;
                    }
                    for (int i = 0; i < Math.Round(seconds * FrameRate) && !Finished; i++)
                    {
                        EngineLoop.RunFrame();
                    }
                    return;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    return;
            }
            if (!Finished)
            {
                EngineLoop.RunFrame();
            }
        }

        /// <summary>Every active Text as "path: text", filled Image as "path: fill 0.50", Button as "[path]" and
        /// OnMouseDown receiver as "{path}".</summary>
        private void Show()
        {
            foreach (var (path, go) in Walk())
            {
                foreach (var c in go.GetComponents<Component>())
                {
                    if (c is Text text && text.enabled)
                    {
                        output.WriteLine($"{path}: {(text.text ?? "").Replace("\n", "\\n")}");
                    }
                    else if (c is Image image && image.enabled && image.type == Image.Type.Filled)
                    {
                        output.WriteLine($"{path}: fill {image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)}");
                    }
                    else if (c is Button button && button.enabled)
                    {
                        output.WriteLine($"[{path}]" + (button.interactable ? "" : " (disabled)"));
                    }
                }
                if (go.GetComponent<Button>() == null && MouseReceivers(go).Any())
                {
                    output.WriteLine($"{{{path}}}");
                }
            }
        }

        /// <summary>Clicks the active Button at the path, else sends OnMouseDown to the object there.</summary>
        private void Click(string path)
        {
            var (_, go) = Walk().FirstOrDefault(p => p.path == path);
            var button = go?.GetComponent<Button>();
            try
            {
                if (button != null && button.enabled && button.interactable)
                {
                    button.onClick.Invoke();
                }
                else if (go != null && button == null && MouseReceivers(go).Any())
                {
                    foreach (var receiver in MouseReceivers(go))
                    {
                        receiver.GetType().GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            .Invoke(receiver, null);
                    }
                }
                else
                {
                    output.WriteLine("nothing to click at " + path + (button != null ? " (disabled)" : ""));
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        /// <summary>Behaviours with OnMouseDown on an object that has a collider on it or below (Unity needs one).</summary>
        private static IEnumerable<MonoBehaviour> MouseReceivers(GameObject go) =>
            go.GetComponentInChildren<Collider2D>() == null ? Enumerable.Empty<MonoBehaviour>()
                : go.GetComponents<MonoBehaviour>().Where(b => b.enabled && b.GetType().GetMethod("OnMouseDown",
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);

        /// <summary>Active objects with their paths; a repeated sibling name gets "#n" (n-th repeat).</summary>
        private static IEnumerable<(string path, GameObject go)> Walk()
        {
            var roots = EngineLoop.RootObjects.Where(r => r.activeSelf).ToList();
            for (int i = 0; i < roots.Count; i++)
            {
                foreach (var item in Walk(roots[i], Name(roots, i)))
                {
                    yield return item;
                }
            }
        }

        private static IEnumerable<(string, GameObject)> Walk(GameObject go, string path)
        {
            yield return (path, go);
            var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].activeSelf)
                {
                    foreach (var item in Walk(children[i], path + "/" + Name(children, i)))
                    {
                        yield return item;
                    }
                }
            }
        }

        private static string Name(List<GameObject> siblings, int index)
        {
            int repeat = siblings.Take(index).Count(s => s.name == siblings[index].name);
            return repeat == 0 ? siblings[index].name : siblings[index].name + "#" + repeat;
        }
    }
}
