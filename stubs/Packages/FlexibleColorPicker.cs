// Stand-in for the FlexibleColorPicker asset: a picker component holding the chosen colour.
using UnityEngine;

public class FlexibleColorPicker : MonoBehaviour
{
    public Color color = Color.red;
}
