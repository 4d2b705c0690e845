/*
 * Five colour pickers each pair with a preview image and a chooser panel. Each Update method
 * copies its picker's colour to the preview, hides the panel, and saves the colour in PlayerPrefs
 * as a six-digit RGB hex string under its own key.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ApplyColor : MonoBehaviour
{
    /// <summary>
    /// The pickers are matched by position: fcp1 to the just-title preview, fcp2 to artist, fcp3 to
    /// title, fcp4 to full and fcp5 to outline.
    /// </summary>
    public FlexibleColorPicker fcp1;
    public FlexibleColorPicker fcp2;
    public FlexibleColorPicker fcp3;
    public FlexibleColorPicker fcp4;
    public FlexibleColorPicker fcp5;

    public Image JustTitleColorExample;
    public Image ArtistTextColorExample;
    public Image TitleTextColorExample;
    public Image FullColorExample;
    public Image TextOutlineColorExample;

    public GameObject JustTitleChooserArea;
    public GameObject ArtistColorChooserArea;
    public GameObject TitleColorChooserArea;
    public GameObject FullChooserArea;
    public GameObject TextOutlineColorChooserArea;

    public void UpdateJustTitleColor()
    {
        // The preview takes the picker's full colour, alpha included, while only RGB is saved
        // below.
        JustTitleColorExample.color = fcp1.color;
        JustTitleChooserArea.SetActive(false);

        // ToHtmlStringRGB drops alpha and adds no '#', so pure red is stored as "FF0000".
        string hexColorString = UnityEngine.ColorUtility.ToHtmlStringRGB(fcp1.color);
        PlayerPrefs.SetString("justTitleTextColor", hexColorString);
    }

    public void UpdateArtistColor()
    {
        ArtistTextColorExample.color = fcp2.color;
        ArtistColorChooserArea.SetActive(false);

        string hexColorString = UnityEngine.ColorUtility.ToHtmlStringRGB(fcp2.color);
        PlayerPrefs.SetString("artistTextColor", hexColorString);
    }

    public void UpdateTitleColor()
    {
        TitleTextColorExample.color = fcp3.color;
        TitleColorChooserArea.SetActive(false);

        string hexColorString = UnityEngine.ColorUtility.ToHtmlStringRGB(fcp3.color);
        PlayerPrefs.SetString("titleTextColor", hexColorString);
    }

    public void UpdateFullColor()
    {
        FullColorExample.color = fcp4.color;
        FullChooserArea.SetActive(false);

        string hexColorString = UnityEngine.ColorUtility.ToHtmlStringRGB(fcp4.color);
        PlayerPrefs.SetString("fullTextColor", hexColorString);
    }

    public void UpdateOutlineColor()
    {
        TextOutlineColorExample.color = fcp5.color;
        TextOutlineColorChooserArea.SetActive(false);

        string hexColorString = UnityEngine.ColorUtility.ToHtmlStringRGB(fcp5.color);
        PlayerPrefs.SetString("textOutlineColor", hexColorString);
        // The outline key is written before SetTextOutlineColor runs on the MingoMain component of
        // this same GameObject.
        GetComponent<MingoMain>().SetTextOutlineColor();
    }
}
