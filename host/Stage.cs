/*
 * Turns typed command lines into actions on the program's screens and prints what changed after
 * each one. The constructor registers every builder in Screens with SceneManager, so opening a
 * scene by name runs that screen's Build. Execute splits a line, finds the target script by type
 * name through reflection, lets Player step, and then compares a fresh State snapshot with the
 * field last. Script, Field, Call and State all name scripts as "Type" or "Type#n", counting in
 * the order Scripts() yields them, so a name printed by State can be typed straight back into a
 * command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// Plays Unity's part: opens screens, runs them on the simulated clock and carries out the user's
    /// lines (open, call, type, pick, set, key, wait, show), printing what changed after each.
    /// </summary>
    public class Stage
    {
        /// <summary>The screens the start can build, by their main component's name.</summary>
        public static readonly Dictionary<string, Action<Screen>> Screens = new Dictionary<string, Action<Screen>>
        {
            ["MingoMain"] = MingoMainScreen.Build,
            ["MingoClient"] = MingoClientScreen.Build,
            ["ClientStartup"] = MingoClientScreen.BuildTablet,
            ["CustomNetworkDiscoveryHud"] = CustomNetworkDiscoveryHudScreen.Build,
            ["Redirect"] = RedirectScreen.Build,
            ["CustomSceneManager"] = CustomSceneManagerScreen.Build,
            ["ClientBehaviour"] = ClientBehaviourScreen.Build,
            ["TransportServer"] = TransportServerScreen.Build,
            ["TestScript"] = TestScriptScreen.Build,
            ["QuestionMaker"] = QuestionMakerScreen.Build,
            ["PixelateRoundMaker"] = PixelateRoundMakerScreen.Build,
            ["TriviaNav"] = TriviaNavScreen.Build,
            ["PixelateNav"] = PixelateNavScreen.Build,
            ["OnStartupLogo"] = OnStartupLogoScreen.Build,
            ["SelectablesControl"] = SelectablesControlScreen.Build,
            ["tempTest"] = TempTestScreen.Build,
            ["FileCleaner"] = FileCleanerScreen.Build,
            ["AudioClipper"] = AudioClipperScreen.Build,
            ["Cards"] = CardsScreen.Build,
            ["CardsSingle"] = CardsSingleScreen.Build,
            ["CardChecker"] = CardCheckerScreen.Build,
        };

        /// <summary>
        /// Everything printed goes here: the diffs, the full state from "show", and the "?" and "!"
        /// error lines.
        /// </summary>
        readonly TextWriter output;
        /// <summary>
        /// The snapshot printed or compared most recently; it starts empty, so the first successful
        /// command prints every entry.
        /// </summary>
        Dictionary<string, string> last = new Dictionary<string, string>();

        public Stage(TextWriter output)
        {
            this.output = output;
            // Each lambda captures its own loop variable, so each registered builder opens its own
            // screen; a builder already registered under the same name is replaced.
            foreach (var screen in Screens)
                SceneManager.builders[screen.Key] = () => Build(screen.Key);
        }

        public bool Quit => Application.quitRequested;

        /// <summary>
        /// Only called through the builders registered in the constructor, so the name is always a
        /// key of Screens.
        /// </summary>
        static void Build(string name)
        {
            var screen = new Screen(name);
            Screens[name](screen);
            // The root is activated only after the builder has added everything to the screen.
            screen.Root.SetActive(true);
        }

        /// <summary>Carries out one input line; false when it was not understood.</summary>
        public bool Execute(string line)
        {
            // A count of 3 keeps the rest of the line whole in the third word, so "type
            // QuestionMaker.title Round one" passes "Round one" as the text; repeated spaces
            // between words are dropped.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A blank line counts as understood, and nothing is printed, not even a diff.
            if (words.Length == 0) return true;
            try
            {
                // A command missing a needed word, such as "pick X" with no option, throws
                // IndexOutOfRangeException; the catch below reports it as an "!" line and returns
                // false.
                switch (words[0])
                {
                    case "open":
                        // With no name given, MingoMain is opened.
                        SceneManager.Open(words.Length > 1 ? words[1] : "MingoMain", LoadSceneMode.Single);
                        Player.Frame();
                        break;
                    case "call": Call(words[1], words.Length > 2 ? words[2] : null); Player.Frame(); break;
                    case "type": Typed(Field(words[1])).Type(words.Length > 2 ? words[2] : ""); Player.Frame(); break;
                    case "pick": Pick(Field(words[1]), int.Parse(words[2])); Player.Frame(); break;
                    case "set": Set(Field(words[1]), words[2]); Player.Frame(); break;
                    case "key":
                        // The line is split again here because words holds at most three parts, so
                        // "key LeftShift A B" keeps all three keys. Names match KeyCode without
                        // regard to case, and an unknown name throws. The keys are pressed for one
                        // frame and released for the next.
                        Input.Press(line.Trim().Split(' ').Skip(1).Select(k => Enum.Parse<KeyCode>(k, true)).ToArray());
                        Player.Frame();
                        Input.Release();
                        Player.Frame();
                        break;
                    // Seconds are parsed with the invariant culture, so "0.5" means half a second
                    // whatever the machine's locale.
                    case "wait": Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "show":
                        foreach (var entry in State()) output.WriteLine(entry.Key + ": " + entry.Value);
                        // Returning here skips the diff below, so the entries just printed are not
                        // printed a second time.
                        last = State();
                        return true;
                    default:
                        output.WriteLine("? " + line + "  (open, call, type, pick, set, key, wait, show)");
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown through reflection arrive wrapped in
                // TargetInvocationException; the inner message is the one reported.
                output.WriteLine("! " + line + ": " + (ex is TargetInvocationException t ? t.InnerException : ex).Message);
                // After a failure, last is left as it was, so any change the failed command made
                // still shows in the diff of the next successful one.
                return false;
            }
            var now = State();
            // Only keys that are new or whose text changed are printed; a key that has
            // disappeared, such as a destroyed object's, is not reported and just drops out of
            // last.
            foreach (var entry in now)
                if (!last.TryGetValue(entry.Key, out string before) || before != entry.Value)
                    output.WriteLine(entry.Key + ": " + entry.Value);
            last = now;
            return true;
        }

        /// <summary>The scripts on screen, by type name; "Type#2" is the second of that type.</summary>
        public static MonoBehaviour Script(string name)
        {
            string[] parts = name.Split('#');
            // "QuestionMaker#2" gives index 1, and a bare name gives 0. "#0" gives -1, which
            // ElementAtOrDefault turns into null, so it ends in the ArgumentException; a
            // non-numeric suffix throws FormatException.
            int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
            // The match is on the exact type name, so a subclass is not found under its base
            // class's name.
            return Scripts().Where(s => s.GetType().Name == parts[0]).ElementAtOrDefault(index)
                ?? throw new ArgumentException("no " + name + " on screen");
        }

        /// <summary>
        /// Inactive objects are included, and only types from MingoMain's assembly count, so
        /// library components such as Button never appear as scripts.
        /// </summary>
        static IEnumerable<MonoBehaviour> Scripts() =>
            UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true).Where(s => s.GetType().Assembly == typeof(MingoMain).Assembly);

        /// <summary>OBJ.FIELD: a serialized field of a script on screen.</summary>
        public static object Field(string path)
        {
            // A path with no dot makes IndexOf return -1, and Substring(0, -1) then throws.
            // Everything after the first dot goes to Screen.Get unchanged.
            int dot = path.IndexOf('.');
            return Screen.Get(Script(path.Substring(0, dot)), path.Substring(dot + 1));
        }

        /// <summary>An input field, or the one a control holds (a colour picker's hex field).</summary>
        static InputFieldBase Typed(object field) => field as InputFieldBase ?? ((Component)field).GetComponentInChildren<InputFieldBase>(true);

        /// <summary>A toggle on or off, or a slider to a value.</summary>
        static void Set(object control, string value)
        {
            // Any control that is not a Slider must be a Toggle. Only the exact text "on" turns it
            // on; "off", "yes" or anything else turns it off.
            if (control is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            else ((Toggle)control).isOn = value == "on";
        }

        static void Pick(object dropdown, int option)
        {
            // The option is a zero-based index; what happens out of range is left to the
            // dropdown's own value setter.
            if (dropdown is TMP_Dropdown tmp) tmp.value = option;
            else ((Dropdown)dropdown).value = option;
        }

        /// <summary>What a button joined to that public method does.</summary>
        static void Call(string path, string arg)
        {
            int dot = path.IndexOf('.');
            MonoBehaviour script = Script(path.Substring(0, dot));
            string name = path.Substring(dot + 1);
            // The method is chosen by name and by having no parameter or exactly one, depending on
            // whether an argument was given. Inherited public methods count too, and among
            // overloads with the same count the first one GetMethods returns wins.
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault()
                ?? throw new ArgumentException("no public " + name + (arg == null ? "()" : "(arg)") + " on " + script.GetType().Name);
            object[] args = null;
            if (arg != null)
            {
                Type type = method.GetParameters()[0].ParameterType;
                // A string parameter gets the text as typed, and a Unity object parameter is
                // looked up by name through Named. Anything else goes through Convert.ChangeType
                // with the invariant culture, so "2.5" becomes 2.5f for a float parameter.
                args = new[] { type == typeof(string) ? arg
                    : typeof(UnityEngine.Object).IsAssignableFrom(type) ? Named(script, arg, type)
                    : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            }
            // An exception from the method itself is only logged, so Execute still counts the
            // command as done and prints the diff.
            try { method.Invoke(script, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        /// <summary>A field of the script by that name, or else an object shown on screen by that name (a button the scene joins),
        /// first on the script's own screen.</summary>
        static object Named(MonoBehaviour script, string name, Type type) =>
            Screen.SerializedFields(script.GetType()).Any(f => f.Name == name.Split('/')[0]) ? Screen.Get(script, name)
            : (object)(script.transform.root.gameObject.GetComponentsInChildren(type, true).FirstOrDefault(c => c.name == name)
                ?? GameObject.Find(name)?.GetComponent(type)) ?? throw new ArgumentException("no " + name + " on screen");

        /// <summary>The screen's state: each script's serialized fields, described.</summary>
        public static Dictionary<string, string> State()
        {
            var state = new Dictionary<string, string>();
            var seen = new Dictionary<string, int>();
            foreach (MonoBehaviour script in Scripts())
            {
                string type = script.GetType().Name;
                // The first script of a type is keyed by the bare type name and later ones as
                // "Type#2", "Type#3", matching the names Script accepts.
                seen[type] = seen.TryGetValue(type, out int n) ? n + 1 : 1;
                string owner = seen[type] == 1 ? type : type + "#" + seen[type];
                foreach (FieldInfo f in Screen.SerializedFields(script.GetType()))
                {
                    object value = f.GetValue(script);
                    // Lists and arrays are expanded only when their elements are Unity objects;
                    // lists of strings or numbers, and non-generic lists with no element type, are
                    // skipped entirely. For example, a Button[] field "answers" holding three
                    // buttons gives "QuestionMaker.answers[0]" through "[2]".
                    if (value is IList list)
                    {
                        Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments().FirstOrDefault();
                        if (element == null || !typeof(UnityEngine.Object).IsAssignableFrom(element)) continue;
                        for (int i = 0; i < list.Count; i++) Describe(state, owner + "." + f.Name + "[" + i + "]", list[i]);
                        continue;
                    }
                    Describe(state, owner + "." + f.Name, value);
                }
            }
            // The scenes open, by name: the screens opened and the scenes the code loads.
            state["SceneManager.scenes"] = string.Join(" | ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
            // Where the keyboard focus is (the EventSystem's selected object), by its name.
            var events = UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
            // Both objects are tested as Unity objects, so a missing or destroyed EventSystem or
            // selection simply leaves this key out.
            if (events && events.currentSelectedGameObject) state["EventSystem.selected"] = events.currentSelectedGameObject.name;
            return state;
        }

        static void Describe(Dictionary<string, string> state, string key, object value)
        {
            string text = Describe(value);
            // A null description leaves the key out, so a value that becomes undescribable later
            // is never printed as a change.
            if (text != null) state[key] = text;
        }

        static string Quote(string s) => "\"" + s + "\"";

        static string Describe(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return Quote(s);
                case bool b: return b ? "true" : "false";
                // Floats get at most three decimals: 1.23456f gives "1.235" and 2f gives "2".
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                // Enums are not primitive, and structs such as Color or Vector3 are not matched by
                // any case, so both fall to the default and are never listed.
                case IFormattable n when value.GetType().IsPrimitive: return n.ToString(null, CultureInfo.InvariantCulture);
                // A destroyed Unity object compares false, so it is left out instead of being
                // described.
                case UnityEngine.Object o when !o: return null;
                case GameObject go: return Shown(go) + Extra(go);
                // Example: a disabled Button on an inactive object gives "button (disabled)
                // (hidden)".
                case Component c: return Component(c) + (c is Behaviour on && !on.enabled ? " (disabled)" : "") + (c.gameObject.activeInHierarchy ? "" : " (hidden)");
                default: return null;
            }
        }

        static string Shown(GameObject go) => go.activeInHierarchy ? "shown" : "hidden";

        static string Extra(GameObject go)
        {
            string extra = "";
            // The colour is shown without alpha here, unlike the RGBA form used for an Image
            // component below. Example: "shown #FF0000 \"Play\"".
            if (go.GetComponent<Image>() is Image image) extra += " #" + ColorUtility.ToHtmlStringRGB(image.color);
            TMP_Text text = go.GetComponentInChildren<TMP_Text>(true);
            if (text != null) extra += " " + Quote(text.text);
            return extra;
        }

        static string Component(Component c)
        {
            switch (c)
            {
                // Order matters in this switch: the first case that matches wins, and anything no
                // case takes falls to shown/hidden.
                case TMP_Text t: return Quote(t.text);
                case Text t: return Quote(t.text);
                case InputFieldBase i: return "input " + Quote(i.text);
                case Toggle t: return t.isOn ? "on" : "off";
                case Slider s: return s.value.ToString("0.###", CultureInfo.InvariantCulture);
                case TMP_Dropdown d: return d.value + " [" + string.Join(" | ", d.options.Select(o => o.text)) + "]";
                case Dropdown d: return d.value + " [" + string.Join(" | ", d.options.Select(o => o.text)) + "]";
                case Button b: return "button" + (b.interactable ? "" : " (not interactable)");
                case RawImage r:
                    string size = r.texture ? r.texture.width + "x" + r.texture.height : "no image";
                    var fitter = r.GetComponent<AspectRatioFitter>();
                    // Example: "image 256x128, aspect 2, scrolled 0.5 0". The scroll part appears
                    // only when the uvRect offset is not zero.
                    return "image " + size + (fitter ? ", aspect " + fitter.aspectRatio.ToString("0.###", CultureInfo.InvariantCulture) : "")
                        + (r.uvRect.x != 0 || r.uvRect.y != 0 ? FormattableString.Invariant($", scrolled {r.uvRect.x:0.###} {r.uvRect.y:0.###}") : "");
                case Image i: return "#" + ColorUtility.ToHtmlStringRGBA(i.color);
                case CharacterController cc: return "at " + cc.transform.position;
                case FlexibleColorPicker p: return "picker #" + ColorUtility.ToHtmlStringRGB(p.color);
                case ParticleSystem p: return p.isPlaying ? "playing" : "stopped";
                // Example: "playing Theme at 12.3 s". With no clip the text ends after "playing "
                // or "stopped ".
                case AudioSource a: return (a.isPlaying ? "playing " : "stopped ") + (a.clip ? a.clip.name + " at " + a.time.ToString("0.0", CultureInfo.InvariantCulture) + " s" : "");
                // A Transform is listed as lines when it has children, or when it is the object's
                // only component. Example: two children whose texts are "A" and "B" give "2 lines:
                // A | B"; a child with no TMP_Text is shown by its name.
                case Transform t when t.childCount > 0 || t.GetComponents<Component>().Length == 1:
                    return t.childCount + " lines" + (t.childCount == 0 ? "" : ": " + string.Join(" | ",
                        t.Cast<Transform>().Select(x => x.GetComponentInChildren<TMP_Text>(true) is TMP_Text l ? l.text : x.name)));
                default: return Shown(c.gameObject);
            }
        }
    }
}
