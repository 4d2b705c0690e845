/*
 * Lets the user open an MP3, play and scrub it, and cut a fixed-length section into a new tagged
 * MP3 in a chosen folder. Choosing a file loads it into the AudioSource and shows the playback
 * controls, and choosing a folder shows the clip inputs and restores the last length and start
 * mode. Trim validates the inputs, TrimMp3 copies the raw frames between start and start plus
 * length, and SaveTags writes title and artist a frame later. Folders, volume, clip length and
 * start mode persist in PlayerPrefs, and messages go through Error, which clears them after four
 * seconds.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using NAudio.Wave;
using SFB;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using File = TagLib.File;

public class AudioClipper : MonoBehaviour
{
    public TMP_Text errorText;
    /// <summary>
    /// Holds the running clear-text coroutine, so a new message can cancel the old timer before it
    /// blanks the new text early.
    /// </summary>
    Coroutine _ClearError;

    public TMP_Text FileTitle;
    public TMP_Text FolderLocation;
    public TMP_Text TimeInText;
    public TMP_Text TimeLeftText;

    public Toggle CurrentLocationTgl;
    public Toggle ManualLocationTgl;

    public TMP_InputField ClipTitleInput;
    public TMP_InputField ClipArtistInput;
    public TMP_InputField ClipStartInput;
    public TMP_InputField ClipLengthInput;

    public Button PlayBtn;
    public Button PauseBtn;
    public Button StopBtn;
    public Button CreateClipBtn;
    public Button BackBtn;

    public Slider PlaybackBar;
    public Slider VolumeSlider;

    public AudioSource AudioPlayer;
    /// <summary>
    /// Length in seconds of the loaded clip, set by CheckAudioFileChoice; it scales the playback
    /// bar and bounds the trim start and end.
    /// </summary>
    float clipLength;
    /// <summary>
    /// True between Play and Pause or Stop; LateUpdate only moves the bar and time labels while it
    /// is set.
    /// </summary>
    bool _playing;
    /// <summary>
    /// Set once a slider drag has primed the player with Play then Pause; Stop and LoadClip clear
    /// it so the next drag primes again.
    /// </summary>
    bool OneTime;
    string previousSource;
    string previousDestination;
    /// <summary>
    /// Empty until a file loads, and Trim refuses to run while it is empty.
    /// </summary>
    string clipPath = "";
    string destinationFolder = "";

    /// <summary>
    /// GameObject names of the four controls in the Tab cycle; Update only acts when the selected
    /// object's name is one of these.
    /// </summary>
    string[] selectables = { "TitleInput", "ArtistInput", "CreateBtn", "BackBtn" };

    void Start()
    {
        // With vSync off, the 60 frame cap applies.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        // A missing Volume key starts both slider and source at half volume; SetValueWithoutNotify
        // keeps the slider's change callback from firing here.
        if (PlayerPrefs.HasKey("Volume"))
        {
            VolumeSlider.SetValueWithoutNotify(PlayerPrefs.GetFloat("Volume"));
            AudioPlayer.volume = VolumeSlider.value;
        }
        else
        {
            VolumeSlider.SetValueWithoutNotify(0.5f);
            AudioPlayer.volume = 0.5f;
        }

        if (PlayerPrefs.HasKey("previousDestination"))
        {
            previousDestination = PlayerPrefs.GetString("previousDestination");
        }
        else
        {
            previousDestination = "";
        }

        if (PlayerPrefs.HasKey("previousSource"))
        {
            previousSource = PlayerPrefs.GetString("previousSource");
        }
        else
        {
            previousSource = "";
        }
    }

    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                //Check if a thing was selected
                Selectable whatWasSelected = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
                if (whatWasSelected != null)
                {
                    // Tab moves forward through Title, Artist, Create and Back, then round to
                    // Title; Shift+Tab walks the same ring backwards, so from Title it goes to
                    // Back.
                    if (selectables.Contains(whatWasSelected.name))
                    {
                        //Check if shift was also pressed, invert the behavior here
                        Selectable selectableY = null;
                        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                        {
                            switch (whatWasSelected.name)
                            {
                                case "TitleInput":
                                    selectableY = BackBtn.GetComponent<Selectable>();
                                    break;
                                case "ArtistInput":
                                    selectableY = ClipTitleInput.GetComponent<Selectable>();
                                    break;
                                case "CreateBtn":
                                    selectableY = ClipArtistInput.GetComponent<Selectable>();
                                    break;
                                case "BackBtn":
                                    selectableY = CreateClipBtn.GetComponent<Selectable>();
                                    break;
                            }
                        }
                        else
                        {
                            switch (whatWasSelected.name)
                            {
                                case "TitleInput":
                                    selectableY = ClipArtistInput.GetComponent<Selectable>();
                                    break;
                                case "ArtistInput":
                                    selectableY = CreateClipBtn.GetComponent<Selectable>();
                                    break;
                                case "CreateBtn":
                                    selectableY = BackBtn.GetComponent<Selectable>();
                                    break;
                                case "BackBtn":
                                    selectableY = ClipTitleInput.GetComponent<Selectable>();
                                    break;
                            }
                        }

                        // A target carrying a UI InputField gets a synthetic pointer click first,
                        // then becomes the selected object.
                        InputField inputFieldY = selectableY.GetComponent<InputField>();
                        if (inputFieldY != null)
                        {
                            inputFieldY.OnPointerClick(new PointerEventData(EventSystem.current));
                        }

                        EventSystem.current.SetSelectedGameObject(selectableY.gameObject);
                    }
                }
            }
        }
    }

    void LateUpdate()
    {
        if (_playing)
        {
            // The bar position is the fraction played: 30 s into a 120 s clip gives 0.25.
            float newValue = AudioPlayer.time / clipLength;

            PlaybackBar.SetValueWithoutNotify(newValue);
            TimeSpan timeIn = TimeSpan.FromSeconds(AudioPlayer.time);
            // Only the minutes and seconds components are shown, each padded to two digits, so 75
            // s reads "01:15".
            TimeInText.text = string.Format("{0:D2}:{1:D2}", timeIn.Minutes, timeIn.Seconds);

            // The remaining time counts down from the clip length, so at 30 s of 120 s it reads
            // "01:30".
            TimeSpan timeLeft = TimeSpan.FromSeconds(AudioPlayer.clip.length - AudioPlayer.time);
            TimeLeftText.text = string.Format("{0:D2}:{1:D2}", timeLeft.Minutes, timeLeft.Seconds);
        }
    }

    public void Play()
    {
        _playing = true;
        AudioPlayer.Play();
        PlayBtn.gameObject.SetActive(false);
        PauseBtn.gameObject.SetActive(true);
    }

    public void Pause()
    {
        _playing = false;
        AudioPlayer.Pause();
        PauseBtn.gameObject.SetActive(false);
        PlayBtn.gameObject.SetActive(true);
    }

    public void Stop()
    {
        OneTime = false;
        _playing = false;
        AudioPlayer.Stop();
        PlayBtn.gameObject.SetActive(true);
        PauseBtn.gameObject.SetActive(false);

        TimeSpan max = TimeSpan.FromSeconds(clipLength);
        TimeInText.text = "00:00";
        AudioPlayer.time = 0;
        TimeLeftText.text = string.Format("{0:D2}:{1:D2}", max.Minutes, max.Seconds);

        PlaybackBar.SetValueWithoutNotify(0);
    }

    public void OnVolumeSliderEdit()
    {
        AudioPlayer.volume = VolumeSlider.value;
        PlayerPrefs.SetFloat("Volume", VolumeSlider.value);
    }

    public void OnSliderEdit()
    {
        // While stopped, the first drag plays the source and pauses it at once, so it sits paused
        // at the new time; later drags only seek.
        if (!AudioPlayer.isPlaying && !OneTime)
        {
            OneTime = true;
            AudioPlayer.Play();
            AudioPlayer.Pause();
        }

        // The bar value maps linearly onto the clip: 0.25 on a 200 s clip seeks to 50 s, showing
        // "00:50" and "02:30".
        AudioPlayer.time = AudioPlayer.clip.length * PlaybackBar.value;
        TimeSpan timeIn = TimeSpan.FromSeconds(AudioPlayer.time);
        TimeInText.text = string.Format("{0:D2}:{1:D2}", timeIn.Minutes, timeIn.Seconds);

        TimeSpan timeLeft = TimeSpan.FromSeconds(AudioPlayer.clip.length - AudioPlayer.time);
        TimeLeftText.text = string.Format("{0:D2}:{1:D2}", timeLeft.Minutes, timeLeft.Seconds);
    }

    public void Trim()
    {
        if (string.IsNullOrEmpty(clipPath))
        {
            Error("Please choose an MP3 file to clip from.");
            return;
        }

        float start;
        // With the current-location toggle on, the clip starts at the playhead; otherwise the
        // typed start is used. The choice is stored as 1 or 0 for the next folder pick.
        if (CurrentLocationTgl.isOn)
        {
            start = AudioPlayer.time;
            PlayerPrefs.SetInt("ClipAtPointIsOn", 1);
        }
        else
        {
            if (string.IsNullOrEmpty(ClipStartInput.text))
            {
                Error("Please enter a clip start point, in seconds.");
                return;
            }

            // The typed start must be a whole number from 1 up to the file length in seconds
            // before it is accepted.
            int startTest = int.Parse(ClipStartInput.text);
            if (startTest < 1 || startTest > clipLength)
            {
                Error("The start point is not valid for this file. Must be more than 0 and less than the file play length.");
                return;
            }

            start = float.Parse(ClipStartInput.text);
            PlayerPrefs.SetInt("ClipAtPointIsOn", 0);
        }

        int length = 0;
        if (!string.IsNullOrEmpty(ClipLengthInput.text))
        {
            length = int.Parse(ClipLengthInput.text);
        }
        else
        {
            Error("Please enter a desired clip length.");
            return;
        }

        if(length < 10)
        {
            Error("Clip length must be more than 10 seconds.");
            return;
        }

        // Start plus length may not pass the end: start 100 and length 30 on a 120 s file gives
        // 130, which is refused.
        if(start + length > clipLength)
        {
            Error("Clip length will go past the end of the MP3 file. Please adjust settings.");
            return;
        }

        if(string.IsNullOrEmpty(ClipTitleInput.text))
        {
            Error("Please include the title of this clip.");
            return;
        }

        if (string.IsNullOrEmpty(ClipArtistInput.text))
        {
            Error("Please include the artist of this clip.");
            return;
        }

        // The output is named "Artist - Title.mp3" inside the chosen folder. The clip inputs only
        // appear after a folder is picked. Characters not allowed in file names are dropped from the
        // name only, as the playlist cleaner drops them: a title "Either/Or" gives "... - EitherOr".
        var invalidChars = new char[] { '/', '\\', ':', '"', '?', '<', '>', '*', '|' };
        string destination = destinationFolder + "/" + string.Concat((ClipArtistInput.text + " - " + ClipTitleInput.text).Split(invalidChars)) + ".mp3";
        // The length is saved before trimming so the next folder pick refills it.
        PlayerPrefs.SetInt("ClipLength", length);
        TrimMp3(clipPath, destination, TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(start + length));
    }

    void TrimMp3(string inputPath, string outputPath, TimeSpan? begin, TimeSpan? end)
    {
        // Either bound may be null, meaning the file's start or end; when both are set, begin must
        // not be after end.
        if (begin.HasValue && end.HasValue && begin > end)
            throw new ArgumentOutOfRangeException("end", "end should be greater than begin");

        // File.Create overwrites any existing file of that name, and both streams close when the
        // using blocks end, before tagging starts.
        using (Mp3FileReader reader = new Mp3FileReader(inputPath))
        using (FileStream writer = System.IO.File.Create(outputPath))
        {
            Mp3Frame frame;
            while ((frame = reader.ReadNextFrame()) != null)
            {
                // A frame is written once the reader's time reaches begin and until it passes end,
                // and the first frame past end stops the loop. Start 30 and length 20 therefore
                // copy the frames timed 30 s to 50 s.
                if (reader.CurrentTime >= begin || !begin.HasValue)
                {
                    if (reader.CurrentTime <= end || !end.HasValue)
                        writer.Write(frame.RawData, 0, frame.RawData.Length);
                    else break;
                }
            }
        }

        StartCoroutine(SaveTags(outputPath));
    }

    IEnumerator SaveTags(string outputPath)
    {
        yield return new WaitForEndOfFrame();
        File mp3File = File.Create(outputPath);
        mp3File.Tag.Title = ClipTitleInput.text;
        // TagLib writes the typed title and a single performer into the new file, and the success
        // text then goes out through Error, which clears it after four seconds.
        mp3File.Tag.Performers = new string[] { ClipArtistInput.text };
        mp3File.Save();

        Error("Clip created successfully!");

        // The title, artist and start inputs are cleared for the next clip; the length field is
        // left as it was.
        ClipTitleInput.text = "";
        ClipArtistInput.text = "";
        ClipStartInput.text = "";
    }

    public void SelectDestinationFolder()
    {
        CheckOutputFolderChoice(StandaloneFileBrowser.OpenFolderPanel("Output Folder", previousDestination, false));
    }

    void CheckOutputFolderChoice(string[] folderPath)
    {
        // An empty array or an empty first path leaves everything as it was.
        if (folderPath.Length > 0)
        {
            if (!string.IsNullOrEmpty(folderPath[0]))
            {
                destinationFolder = folderPath[0];
                FolderLocation.text = destinationFolder;
                previousDestination = destinationFolder;
                PlayerPrefs.SetString("previousDestination", previousDestination);

                ClipArtistInput.gameObject.SetActive(true);
                ClipTitleInput.gameObject.SetActive(true);
                CurrentLocationTgl.gameObject.SetActive(true);
                ManualLocationTgl.gameObject.SetActive(true);
                CreateClipBtn.gameObject.SetActive(true);
                ClipStartInput.gameObject.SetActive(true);
                ClipLengthInput.gameObject.SetActive(true);

                // The saved length and start mode from the last Trim refill the form; with no
                // saved mode the toggles stay as the scene set them.
                if (PlayerPrefs.HasKey("ClipLength"))
                {
                    ClipLengthInput.text = PlayerPrefs.GetInt("ClipLength").ToString();
                }

                if (PlayerPrefs.HasKey("ClipAtPointIsOn"))
                {
                    Debug.Log("It exists...");
                    if (PlayerPrefs.GetInt("ClipAtPointIsOn") == 1)
                    {
                        CurrentLocationTgl.isOn = true;
                        Debug.Log("1");
                    }
                    else
                    {
                        ManualLocationTgl.isOn = true;
                        Debug.Log("0");
                    }
                }
            }
        }
    }

    public void SelectFileToEdit()
    {
        var extensions = new[] { new ExtensionFilter("MP3 Files", "mp3") };
        CheckAudioFileChoice(StandaloneFileBrowser.OpenFilePanel("Open File", previousSource, extensions, false));
    }

    void CheckAudioFileChoice(string[] filePath)
    {
        if(filePath.Length > 0)
        {
            if(!string.IsNullOrEmpty(filePath[0]))
            {
                // Only the exact extensions ".mp3" and ".MP3" pass this check.
                if(Path.GetExtension(filePath[0]) != ".mp3" && Path.GetExtension(filePath[0]) != ".MP3")
                {
                    Error("Please choose an MP3 file");
                    return;
                }

                // A file that fails to load leaves the file loaded before, and the controls, as they were.
                AudioClip clip = LoadClip(filePath[0]);
                if (clip == null)
                {
                    Error("This MP3 file could not be loaded.");
                    return;
                }

                clipPath = filePath[0];
                AudioPlayer.clip = clip;
                previousSource = Path.GetDirectoryName(clipPath);
                PlayerPrefs.SetString("previousSource", previousSource);

                // Loading a new clip resets the playhead and labels: a 185 s file shows "00:00"
                // and "03:05".
                clipLength = AudioPlayer.clip.length;
                TimeSpan max = TimeSpan.FromSeconds(clipLength);
                TimeInText.text = "00:00";
                AudioPlayer.time = 0;
                TimeLeftText.text = string.Format("{0:D2}:{1:D2}", max.Minutes, max.Seconds);

                File mp3Tag = File.Create(clipPath);
                // The header shows "Artist - Title" from the first performer and title tags when
                // both are non-empty, otherwise the bare file name.
                if (mp3Tag.Tag.Performers.Length > 0 && !string.IsNullOrEmpty(mp3Tag.Tag.Performers[0]) && !string.IsNullOrEmpty(mp3Tag.Tag.Title))
                {
                    FileTitle.text = mp3Tag.Tag.Performers[0] + " - " + mp3Tag.Tag.Title;
                }
                else
                {
                    FileTitle.text = Path.GetFileName(clipPath);
                }

                // The playback controls appear only after a successful load; the pause button
                // stays hidden until Play.
                PlaybackBar.gameObject.SetActive(true);
                VolumeSlider.gameObject.SetActive(true);
                PlayBtn.gameObject.SetActive(true);
                StopBtn.gameObject.SetActive(true);
            }
        }
    }

    AudioClip LoadClip(string path)
    {
        OneTime = false;
        AudioClip clip = null;
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(path, AudioType.MPEG))
        {
            uwr.SendWebRequest();

            // The empty loop below blocks the main thread until the request finishes, so the load
            // is synchronous and LoadClip returns either the clip or null.
            try
            {
                while (!uwr.isDone);

                // Connection and protocol errors, and any exception while waiting or decoding, are
                // logged and leave clip null, which the caller turns into an error message.
                if (uwr.result == UnityWebRequest.Result.ConnectionError || uwr.result == UnityWebRequest.Result.ProtocolError) Debug.Log($"{uwr.error}");
                else
                {
                    clip = DownloadHandlerAudioClip.GetContent(uwr);
                }
            }
            catch (Exception err)
            {
                Debug.Log($"{err.Message}, {err.StackTrace}");
            }
        }

        return clip;
    }
    
    public void SceneUnLoader(Button pushed)
    {
        // The scene to unload is the one holding the pressed button, and it is unloaded through
        // the Netcode scene manager.
        Scene sceneToUnload = pushed.gameObject.scene;
        NetworkManager.Singleton.SceneManager.UnloadScene(sceneToUnload);
    }

    void Error(string message)
    {
        // Any pending clear is cancelled so the new message gets a full four seconds.
        if (_ClearError != null)
        {
            StopCoroutine(_ClearError);
            errorText.text = "";
        }

        errorText.text = message;

        _ClearError = StartCoroutine(ClearError());
    }
    IEnumerator ClearError()
    {
        yield return new WaitForSecondsRealtime(4);
        errorText.text = "";
    }
}
