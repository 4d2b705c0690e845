using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>The playlist cleaner: the folder dropdown, Clean, and the popup that asks for a file's title and artist.</summary>
    public static class FileCleanerScreen
    {
        public static void Build(Screen s)
        {
            var cleaner = s.Add<FileCleaner>();
            // The popup panel holds its text and the two inputs; the scene keeps it closed.
            cleaner.PopupOptions = s.Object("PopupOptions", cleaner.transform);
            cleaner.PopupText = s.Add<TextMeshProUGUI>("PopupText", cleaner.PopupOptions.transform);
            cleaner.PopupTitle = s.Add<TMP_InputField>("PopupTitle", cleaner.PopupOptions.transform);
            cleaner.PopupArtist = s.Add<TMP_InputField>("PopupArtist", cleaner.PopupOptions.transform);
            var ok = s.Add<Button>("PopupOK", cleaner.PopupOptions.transform);
            cleaner.PopupOptions.SetActive(false);
            s.Fill();

            // What the scene joins to the controls.
            cleaner.CleanButton.AddComponent<Image>();
            cleaner.CleanButton.AddComponent<Button>().onClick.AddListener(cleaner.Clean);
            cleaner.myDropDown1.onValueChanged.AddListener(_ => cleaner.OnChooseSource1());
            ok.onClick.AddListener(cleaner.ClosePopupOptions);
        }
    }
}
