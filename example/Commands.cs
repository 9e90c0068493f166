using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // The player's commands, one a line:
    //   tap <name> [n]      tap the n-th (from 1) shown button or toggle of that name
    //   type <name> <text>  type into an input field
    //   key <key>           press a key (Escape)
    //   away <seconds>      leave the game and come back after that long
    //   wait <seconds>      let the game run for that long
    //   show                print the screen
    //   quit
    public static class Commands
    {
        public static void Start(string scene)
        {
            Host.LoadScene(scene);
            Host.Step();
        }

        public static void Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            Host.Print("> " + line.Trim());
            if (!Valid(words))
            {
                Host.Print("bad command: " + line.Trim());
                return;
            }
            switch (words[0])
            {
                case "tap":
                    Selectable control = Find<Selectable>(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    if (control != null && !Host.Tap(control))
                    {
                        Host.Print(words[1] + " can't be tapped now");
                    }
                    Host.Step();
                    break;
                case "type":
                    InputField field = Find<InputField>(words[1], 1);
                    if (field != null)
                    {
                        field.text = string.Join(" ", words.Skip(2));
                    }
                    break;
                case "key":
                    Host.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    Host.Step();
                    break;
                case "away":
                    Host.Away(float.Parse(words[1], CultureInfo.InvariantCulture));
                    Host.Step();
                    break;
                case "wait":
                    Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Host.Print(Show());
                    break;
                case "quit":
                    Host.quit = true;
                    break;
                default:
                    Host.Print("unknown command: " + words[0]);
                    break;
            }
        }

        // A command has what it needs: a name, a number or a key after its word.
        static bool Valid(string[] words)
        {
            switch (words[0])
            {
                case "tap":
                    return words.Length > 1 && (words.Length == 2 || int.TryParse(words[2], out _));
                case "type":
                    return words.Length > 1;
                case "key":
                    return words.Length > 1 && Enum.TryParse<KeyCode>(words[1], true, out _);
                case "away":
                case "wait":
                    return words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                default:
                    return true;
            }
        }

        static T Find<T>(string name, int n) where T : Component
        {
            T found = Shown().Where(o => o.name == name || o.name == name + "(Clone)")
                .Select(o => o.GetComponent<T>()).Where(c => c != null).Skip(n - 1).FirstOrDefault();
            if (found == null)
            {
                Host.Print("no " + name + (n > 1 ? " " + n : string.Empty) + " here");
            }
            return found;
        }

        // The active objects, parents before their children.
        static IEnumerable<GameObject> Shown()
        {
            return Host.Objects.Where(o => o.transform.parent == null).SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return Enumerable.Empty<GameObject>();
            }
            var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject);
            return new[] { go }.Concat(children.SelectMany(Tree));
        }

        // The screen as text: each active object with what it shows, and a board as rows of its cells.
        public static string Show()
        {
            var screen = new StringBuilder("=== " + Host.ActiveScene + " (" + Time.time.ToString("F1", CultureInfo.InvariantCulture) + "s) ===\n");
            foreach (GameObject go in Host.Objects.Where(o => o.transform.parent == null))
            {
                Describe(go, 0, screen);
            }
            return screen.ToString().TrimEnd();
        }

        // S start, E end, N normal, L lock, P path (with its place), T trap; * a star, + open to the path,
        // ! a trap showing, . not shown yet; [-] covered by a panel.
        static string Board(GameObject grid, int depth)
        {
            var board = new StringBuilder();
            int columns = Math.Max(1, grid.GetComponent<GridLayoutGroup>().constraintCount);
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                GameObject go = grid.transform.GetChild(i).gameObject;
                BlockController cell = go.GetComponent<BlockController>();
                ButtonBlock button = go.GetComponent<ButtonBlock>();
                Block block = cell != null ? cell.block : button.block;
                int path = cell != null ? cell.indexPath : button.indexPath;
                string code = block.blockType.ToString().Substring(0, 1) + (block.blockType == BLOCK_TYPE.PATH || button != null && path >= 0 ? (path + 1).ToString() : string.Empty);
                if (cell != null)
                {
                    code = !cell.icon.enabled ? "." : code + (cell.starIndex >= 0 ? "*" : string.Empty)
                        + (cell.activeObj.activeSelf ? "+" : string.Empty) + (cell.trapObj.activeSelf ? "!" : string.Empty);
                }
                else
                {
                    code += (button.manager.listButtonStar.Contains(button) ? "*" : string.Empty) + (button.canBePath ? "+" : string.Empty);
                }
                code += Host.Covered(go.GetComponent<Button>()) ? "[-]" : string.Empty;
                board.Append((i % columns == 0 ? new string(' ', depth * 2) : " ") + code.PadRight(4));
                if (i % columns == columns - 1)
                {
                    board.AppendLine();
                }
            }
            return board.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder screen)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            var line = new StringBuilder(new string(' ', depth * 2) + go.name);
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            RawImage raw = go.GetComponent<RawImage>();
            Selectable control = go.GetComponent<Selectable>();
            if (text != null)
            {
                line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            }
            if (image != null && image.sprite != null)
            {
                line.Append(" <" + image.sprite.name + ">");
            }
            if (image != null && image.fillAmount < 1)
            {
                line.Append(" [" + (int)(image.fillAmount * 100) + "% filled]");
            }
            if (raw != null && raw.texture != null)
            {
                line.Append(" <icon " + raw.texture.width + "x" + raw.texture.height + ">");
            }
            if (control is Toggle toggle)
            {
                line.Append(toggle.isOn ? " [on]" : " [off]");
            }
            if (control is InputField field)
            {
                line.Append(" [input \"" + field.text + "\"]");
            }
            if (control != null && !(control is InputField))
            {
                line.Append(control.interactable && !Host.Covered(control) ? " [tap]" : " [-]");
            }
            screen.AppendLine(line.ToString());
            if (go.GetComponent<GridLayoutGroup>() != null)
            {
                screen.Append(Board(go, depth + 1));
                return;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Describe(go.transform.GetChild(i).gameObject, depth + 1, screen);
            }
        }
    }
}
