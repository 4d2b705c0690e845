// Stand-in for the FlexibleColorPicker asset: a picker component holding the chosen colour. The user
// chooses a colour by typing it ("RRGGBB", '#' optional) into the picker's hex field, which the
// picker makes on Awake when it has none; a text that is no colour leaves the colour as it was.
using TMPro;
using UnityEngine;

public class FlexibleColorPicker : MonoBehaviour
{
    public Color color = Color.red;
    public TMP_InputField hexInput;

    void Awake()
    {
        if (!hexInput)
        {
            hexInput = new GameObject("Hex").AddComponent<TMP_InputField>();
            hexInput.transform.SetParent(transform);
        }
        hexInput.SetTextWithoutNotify(ColorUtility.ToHtmlStringRGB(color));
        hexInput.onEndEdit.AddListener(TypeHex);
    }

    void TypeHex(string hex)
    {
        if (ColorUtility.TryParseHtmlString(hex.StartsWith("#") ? hex : "#" + hex, out Color typed)) color = typed;
        hexInput.SetTextWithoutNotify(ColorUtility.ToHtmlStringRGB(color));
    }
}
