// Stand-in for Unity UI (UnityEngine.UI): graphics, images, texts, and the selectables (Button,
// Toggle, Slider, Dropdown, InputField). Setting a value fires onValueChanged when it changes; the
// *WithoutNotify calls do not; leaving an input field fires onEndEdit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }

    public class Canvas : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool IsInteractable() => interactable && isActiveAndEnabled;
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
        public void SetIsOnWithoutNotify(bool value) => on = value;
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => current;
            // This stub always clamps to 0..1 and has no minValue, maxValue or wholeNumbers;
            // Unity's Slider clamps to its own minValue and maxValue.
            set { float v = Mathf.Clamp01(value); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
        public void SetValueWithoutNotify(float input) => current = Mathf.Clamp01(input);
    }

    /// <summary>What the legacy and the TextMeshPro dropdowns share: options, value and its event.</summary>
    public abstract class DropdownBase<TText> : Selectable where TText : Component
    {
        public class DropdownEvent : UnityEvent<int> { }
        public class OptionData
        {
            public string text { get; set; }
        }
        int current;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public TText captionText { get; set; }
        protected abstract void Show(TText caption, string text);

        int Fit(int v) => options.Count == 0 ? 0 : Math.Clamp(v, 0, options.Count - 1);
        public int value
        {
            get => current;
            set { int v = Fit(value); if (v == current) return; current = v; RefreshShownValue(); onValueChanged.Invoke(v); }
        }
        public void SetValueWithoutNotify(int input) { current = Fit(input); RefreshShownValue(); }
        public void AddOptions(List<string> texts) { options.AddRange(texts.Select(t => new OptionData { text = t })); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            if (captionText) Show(captionText, options.Count > current ? options[current].text : "");
        }
    }

    public class Dropdown : DropdownBase<Text>
    {
        protected override void Show(Text caption, string text) => caption.text = text;
    }

    /// <summary>What the legacy and the TextMeshPro input fields share: text, its events, leaving the field.</summary>
    public abstract class InputFieldBase : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        string current = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public bool isFocused { get; private set; }
        public string text
        {
            get => current;
            set { value = value ?? ""; if (value == current) return; current = value; onValueChanged.Invoke(value); }
        }
        public void SetTextWithoutNotify(string input) => current = input ?? "";
        /// <summary>
        /// Focus takes effect at once here; in Unity an input field becomes focused only on its
        /// next update after ActivateInputField.
        /// </summary>
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() { if (!isFocused) return; isFocused = false; onEndEdit.Invoke(current); }
        public void OnPointerClick(PointerEventData eventData) { Select(); ActivateInputField(); }
        /// <summary>What a user does: click the field (it stays selected), type the text, leave it.</summary>
        public void Type(string input)
        {
            Select();
            ActivateInputField();
            text = input;
            DeactivateInputField();
        }
    }

    public class InputField : InputFieldBase { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : Behaviour
    {
        static EventSystem last;
        public static EventSystem current
        {
            // With no EventSystem present, this stub creates one on first read; in Unity, current
            // stays null until an EventSystem is enabled.
            get => last ? last : (last = new GameObject("EventSystem").AddComponent<EventSystem>());
            set => last = value;
        }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected)
        {
            if (currentSelectedGameObject == selected) return;
            GameObject previous = currentSelectedGameObject;
            currentSelectedGameObject = selected;
            // Only an input field reacts to losing the selection here; Unity instead sends
            // deselect and select events to the objects' handlers.
            if (previous && previous.GetComponent<UI.InputFieldBase>() is UI.InputFieldBase field) field.DeactivateInputField();
        }
    }
}
