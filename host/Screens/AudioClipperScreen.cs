using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>The MP3 clipper: player controls, the clip inputs and the Tab ring's objects.</summary>
    public static class AudioClipperScreen
    {
        public static void Build(Screen s)
        {
            var clipper = s.Add<AudioClipper>();
            // The Tab ring compares these object names.
            clipper.ClipTitleInput = s.Add<TMP_InputField>("TitleInput", clipper.transform);
            clipper.ClipArtistInput = s.Add<TMP_InputField>("ArtistInput", clipper.transform);
            clipper.CreateClipBtn = s.Add<Button>("CreateBtn", clipper.transform);
            clipper.BackBtn = s.Add<Button>("BackBtn", clipper.transform);
            s.Fill();

            // The scene keeps the player controls hidden until a file is chosen, the clip inputs until
            // a folder is; the two start-mode toggles are a group, manual start on.
            foreach (Component c in new Component[] { clipper.PlaybackBar, clipper.VolumeSlider, clipper.PlayBtn, clipper.PauseBtn,
                         clipper.StopBtn, clipper.ClipTitleInput, clipper.ClipArtistInput, clipper.ClipStartInput, clipper.ClipLengthInput,
                         clipper.CurrentLocationTgl, clipper.ManualLocationTgl, clipper.CreateClipBtn })
                c.gameObject.SetActive(false);
            clipper.ManualLocationTgl.SetIsOnWithoutNotify(true);
            clipper.CurrentLocationTgl.onValueChanged.AddListener(on => { if (on) clipper.ManualLocationTgl.isOn = false; });
            clipper.ManualLocationTgl.onValueChanged.AddListener(on => { if (on) clipper.CurrentLocationTgl.isOn = false; });

            // What the scene joins to the controls.
            clipper.PlayBtn.onClick.AddListener(clipper.Play);
            clipper.PauseBtn.onClick.AddListener(clipper.Pause);
            clipper.StopBtn.onClick.AddListener(clipper.Stop);
            clipper.CreateClipBtn.onClick.AddListener(clipper.Trim);
            clipper.PlaybackBar.onValueChanged.AddListener(_ => clipper.OnSliderEdit());
            clipper.VolumeSlider.onValueChanged.AddListener(_ => clipper.OnVolumeSliderEdit());
        }
    }
}
