/*
 * A Unity client screen for a bingo-style clip game that is run by a remote server. Button
 * handlers send numeric command codes through MessageTest as "code|data" strings. OnData parses
 * incoming strings of the same form and updates the dropdowns, the numbered clip list, the
 * buttons, the countdown and the error text. Time.timeScale doubles as the pause state: Awake sets
 * it to 0, PlayGame and Resume set it to 1, and Pause sets it back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MingoClient : MonoBehaviour
{
    public MessageTest message;

    public TMP_Text errorText;                    // Public error text display
    /// <summary>
    /// Holds the running ClearError coroutine so that a new error can stop it before starting
    /// another.
    /// </summary>
    private Coroutine _ClearError;

    public TextMeshProUGUI miniNowPlayingText;    // Mini-display on main page for the current clip title
    public GameObject CardCheckerButtons;         // Box to hold card checker buttons
    public GameObject CardToCheckNumber;          // Number of card to check
    public Button StartBtn;                       // Start button
    public Button PauseBtn;                       // Pause button that controls the pause in time scale of the game
    public Button ResumeBtn;                      // Resume button that resumes the game
    public Button CheckCardBtn;
    public Image Arrow1;
    public Image Arrow2;
    public Button SubmitCardBtn;                  // Submit button for getting card number for bingo approval
    public Button BingoBtn;                       // Bingo button for approval of card
    public Button ReloadListBtn;                  // Reload list button ... if you change your playlist and rebuild card list
    public bool IsPaused;                         // Bool to store if the game is paused or not
    /// <summary>
    /// Guards PlayGame so its button setup runs only once per source; OnChooseSource sets it back
    /// to false.
    /// </summary>
    private bool IsPlaying;
    public TMP_Dropdown myDropDown;
    public TMP_Dropdown myAdDropDown;
    public TMP_InputField CardNumberInput;        // Input to get the number of the bingo card for Bingo validation
    private int CardNumber;

    public TMP_Text countText;             // Number of games played
    public TMP_Text TimeToNextClipText;    // Display of time till next clip play

    public GameObject TextLinePrefab;      // Prefab for the text display line for each of the clips
    public Transform TextLineHolder;       // UI holder for clips in list for scrolling

    public GameObject LoadingText;         // Text displayed while loading

    public TMP_Text WinningSongIndicator;
    private bool firstWinner;
    private int firstWinnerNumber;
    public bool mingoOn;

    private void Awake()
    {
        // vSync is turned off because Unity ignores targetFrameRate while vSyncCount is nonzero.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;
        // With a scale of 0, scaled waits such as WFS10 do not advance, so the clip countdown
        // freezes until PlayGame or Resume runs.
        Time.timeScale = 0f; // Pause the game on beginning
    }

    private void Start()
    {
        Application.runInBackground = true;
        IsPlaying = false;
        IsPaused = false;
        // Sends the bare code with empty data, so the wire text is "31|".
        Send("31");
    }

    public void Send(string _command)
    {
        // The trailing separator keeps every message in the "code|data" shape, even when there is
        // no data.
        message.SendMessageToServer(_command + "|");
    }

    public void Send(string _command, string _data)
    {
        message.SendMessageToServer(_command + "|" + _data);
    }

    /// <summary>
    /// The text is split on every '|', but only split[1] is ever read. A message with no '|' leaves
    /// split null, so only the "50", "46" and ignored codes can arrive bare; every other case needs
    /// the separator.
    /// </summary>
    public void OnData(string _command)
    {
        string[] split;
        string firstPart;

        if (_command.Contains('|'))
        {
            split = _command.Split('|');
            firstPart = split[0];
        }
        else
        {
            split = null;
            firstPart = _command;
        }

        switch (firstPart)
        {
            case "44":
                // The invariant culture makes "2.5" parse with a dot whatever the device locale
                // is.
                StartCoroutine(ClipDelayTimer(float.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture)));
                break;

            case "48":
                WinningSongIndicator.text = split[1];
                WinningSongIndicator.gameObject.SetActive(true);
                break;

            case "37":
                OnChooseAds(int.Parse(split[1]), true);
                break;

            case "38":
                Print(split[1]);
                break;

            case "50":
                OnBingo();
                break;

            case "34":
                SetAdFolderNames(split[1]);
                break;

            case "36":
                OnChooseSource(int.Parse(split[1]), true);
                break;

            case "41":
                miniNowPlayingText.text = split[1];
                miniNowPlayingText.enabled = true;
                break;

            case "32":
                SetPlaylistNames(split[1]);
                break;

            case "42":
                // Sub-codes other than 1, 2 and 3 are ignored.
                switch (split[1])
                {
                    case "2": Pause(); break;

                    case "1": PlayGame(); break;

                    case "3": Resume(); break;
                }
                break;

            case "46":
                ReloadList();
                break;

            case "98":
                Error(split[1]);
                break;

            case "40":
                // Print names each line object by its 1-based index, so "40|3" finds the line
                // named "3", turns it dark grey and shows 3 as the count. The data must match a
                // line that exists, because Find returns null otherwise.
                TextLineHolder.Find(split[1]).GetComponent<TextMeshProUGUI>().color = new Color32(20, 20, 20, 255);
                countText.text = split[1];
                break;

            default: // all other commands are ignored
                break;
        }
    }

    /// <summary>
    /// Hides the playback and card-check controls once a bingo is confirmed.
    /// </summary>
    private void OnBingo()
    {
        miniNowPlayingText.enabled = false;
        ResumeBtn.gameObject.SetActive(false);
        PauseBtn.gameObject.SetActive(false);
        BingoBtn.gameObject.SetActive(false);
        CardCheckerButtons.SetActive(false);
        SubmitCardBtn.gameObject.SetActive(false);
    }

    private void SetPlaylistNames(string list)
    {
        // AddOptions appends the options, so the '~'-separated names are added after any existing
        // ones rather than replacing them.
        myDropDown.AddOptions(list.Split('~').ToList());
    }

    private void SetAdFolderNames(string list)
    {
        myAdDropDown.AddOptions(list.Split('~').ToList());
    }

    /// <summary>
    /// For "Song A~Song B" this creates children named "1" and "2" with the texts "1. Song A" and
    /// "2. Song B". Those names are what command 40 looks up.
    /// </summary>
    public void Print(string allTitles)
    {
        LoadingText.SetActive(false);
        int j = 1;
        foreach (string justTitle in allTitles.Split('~'))
        {
            GameObject textLineItem = Instantiate(TextLinePrefab, TextLineHolder);
            textLineItem.name = j.ToString();
            textLineItem.GetComponent<TextMeshProUGUI>().text = j.ToString() + ". " + justTitle;
            j++;
        }
        ReloadListBtn.gameObject.SetActive(true);
        StartBtn.gameObject.SetActive(true);
    }

    public void RemoteOnChooseSource()
    {
        OnChooseSource(myDropDown.value, false);
    }

    /// <summary>
    /// A server choice is applied without notify, so no onValueChanged listener fires and the
    /// choice is not sent straight back. A local choice is sent as "33|index". In both cases the
    /// list is cleared and the play state is reset until Print refills the list.
    /// </summary>
    public void OnChooseSource(int value, bool fromServer)
    {
        if(fromServer)
            myDropDown.SetValueWithoutNotify(value);
        else
            Send("33", value.ToString());
        foreach (Transform child in TextLineHolder.transform) GameObject.Destroy(child.gameObject);

        LoadingText.SetActive(true);
        TimeToNextClipText.gameObject.SetActive(false);
        miniNowPlayingText.enabled = false;
        BingoBtn.gameObject.SetActive(false);
        errorText.text = "";

        IsPlaying = false;
        IsPaused = false;
        CardCheckerButtons.SetActive(false);
        CardToCheckNumber.SetActive(false);
        ResumeBtn.gameObject.SetActive(false);
        PauseBtn.gameObject.SetActive(false);
        StartBtn.gameObject.SetActive(false);
        countText.text = "0";
        WinningSongIndicator.text = "0";
        WinningSongIndicator.gameObject.SetActive(false);
    }

    public void OnNextSource()
    {
        ReloadListBtn.gameObject.SetActive(false);
        // Wraps to index 1, not 0. With four options, index 3 goes to 1 and index 1 goes to 2.
        // Setting value this way does fire the dropdown's change listeners.
        if (myDropDown.value == myDropDown.options.Count - 1)
        {
            myDropDown.value = 1;
        } else
        {
            myDropDown.value++;
        }
    }

    public void RemoteOnChooseAds()
    {
        OnChooseAds(myAdDropDown.value, false);
    }

    public void OnChooseAds(int value, bool fromServer)
    {
        if (fromServer)
            myAdDropDown.SetValueWithoutNotify(value);
        else
            Send("35", value.ToString());
    }

    public void OnNextAds()
    {
        // Same wrap as OnNextSource, skipping index 0 on the ad dropdown.
        if (myAdDropDown.value == myAdDropDown.options.Count - 1)
        {
            myAdDropDown.value = 1;
        }
        else
        {
            myAdDropDown.value++;
        }
    }

    public void ReloadListPressed()
    {
        Send("59");
    }
    /// <summary>
    /// Clears the list and shows the loading text, leaving the screen ready for the next Print.
    /// </summary>
    public void ReloadList()
    {
        foreach (Transform child in TextLineHolder.transform) GameObject.Destroy(child.gameObject);
        LoadingText.SetActive(true);
        ReloadListBtn.gameObject.SetActive(false);
        ResumeBtn.gameObject.SetActive(false);
        PauseBtn.gameObject.SetActive(false);
        StartBtn.gameObject.SetActive(false);
    }

    public void RemoteStartPressed()
    {
        Send("41");
    }

    public void PlayGame()
    {
        ReloadListBtn.gameObject.SetActive(false);
        // The time scale is set before the IsPlaying check, so a repeated start still unpauses
        // even though the button setup is skipped.
        Time.timeScale = 1f;
        if (IsPlaying) return;
        IsPlaying = true;
        StartBtn.gameObject.SetActive(false);
        ResumeBtn.gameObject.SetActive(false);
        PauseBtn.gameObject.SetActive(true);
        BingoBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts down the time until the next clip, shown with one decimal place. It subtracts 0.11
    /// per 0.1-second wait, so a delay of 1.0 shows ten values from "1.0" down to "0.0" and then
    /// hides itself.
    /// </summary>
    private IEnumerator ClipDelayTimer(float delayLength)
    {
        float tempDelay = delayLength;
        TimeToNextClipText.gameObject.SetActive(true);
        while (tempDelay > 0.0)
        {
            TimeToNextClipText.text = tempDelay.ToString("0.0");
            tempDelay -= 0.11f;
            yield return WFS10;
        }
        TimeToNextClipText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cached so that the loop does not allocate a new wait each tick. It uses scaled time, which
    /// pauses the countdown while timeScale is 0.
    /// </summary>
    private readonly WaitForSeconds WFS10 = new WaitForSeconds(0.1f);

    public void Resume()
    {
        PauseBtn.gameObject.SetActive(true);
        ResumeBtn.gameObject.SetActive(false);
        IsPaused = false;
        Time.timeScale = 1f;

        // Clears the card number without firing the input field's change listeners.
        CardNumberInput.SetTextWithoutNotify("");
        ResetCardCheckButtons();
        BingoBtn.gameObject.SetActive(false);
    }

    public void RemoteResumePressed()
    {
        Send("45");
    }
    
    public void Pause()
    {
        PauseBtn.gameObject.SetActive(false);
        ResumeBtn.gameObject.SetActive(true);
        IsPaused = true;
        Time.timeScale = 0f;
        
        // The card check button appears only while paused; Resume hides it again through
        // ResetCardCheckButtons.
        CheckCardBtn.gameObject.SetActive(true);
    }

    private void ResetCardCheckButtons()
    {
        CheckCardBtn.gameObject.SetActive(false);
        Arrow1.gameObject.SetActive(false);
        Arrow2.gameObject.SetActive(false);
        SubmitCardBtn.gameObject.SetActive(false);
        CardNumberInput.gameObject.SetActive(false);
    }
    public void RemotePausePressed()
    {
        Send("43");
    }

    public void RemoteCheckCardPressed()
    {
        Send("51");
    }

    public void RemoteCardNumberEntered()
    {
        // Sends the raw input text as data, for example "53|12".
        Send("53", CardNumberInput.text);
    }

    public void RemoteStartCheckPressed()
    {
        Send("55");
    }

    public void RemoteBingoPressed()
    {
        Send("57");
    }

    // Error Message display
    private void Error(string message)
    {
        // Stopping the previous timer keeps an older countdown from blanking the new message
        // early.
        if (_ClearError != null)
        {
            StopCoroutine(_ClearError);
            errorText.text = "";
        }

        errorText.text = message;
        _ClearError = StartCoroutine(ClearError());
    }

    private IEnumerator ClearError()
    {
        // Uses real time so the message still clears after four seconds while the game is paused
        // at timeScale 0.
        yield return new WaitForSecondsRealtime(4f);
        errorText.text = "";
    }
}
