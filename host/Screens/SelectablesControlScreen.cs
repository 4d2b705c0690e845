using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// A small form walked by keyboard: a name field (tagged Input), a mode dropdown (Dropdown), an OK
    /// button and a Delete button that can't be pressed (Button), an untagged option toggle, and the
    /// form's Enter button. The buttons log their press, as their scene actions would show.
    /// </summary>
    public static class SelectablesControlScreen
    {
        public static void Build(Screen s)
        {
            var control = s.Add<SelectablesControl>();
            Transform form = s.Object("Form", control.transform).transform;
            control.Selectables = new[]
            {
                Entry(s, typeof(TMP_InputField), "NameInput", "Input", form),
                Entry(s, typeof(TMP_Dropdown), "ModeDropdown", "Dropdown", form),
                Entry(s, typeof(Button), "OkBtn", "Button", form),
                Entry(s, typeof(Button), "DeleteBtn", "Button", form),
                Entry(s, typeof(Toggle), "OptionToggle", "Untagged", form),
            };
            control.Selectables[3].GetComponent<Button>().interactable = false;
            s.Fill();
            foreach (Button b in new[] { control.Selectables[2].GetComponent<Button>(), control.Selectables[3].GetComponent<Button>(), control.EnterKeyButton })
            {
                string name = b.name;
                b.onClick.AddListener(() => Debug.Log(name + " pressed"));
            }
        }

        static GameObject Entry(Screen s, System.Type type, string name, string tag, Transform parent)
        {
            GameObject go = ((Component)s.Create(type, name, parent)).gameObject;
            go.tag = tag;
            return go;
        }
    }
}
