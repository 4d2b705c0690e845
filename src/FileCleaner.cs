using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;//used to browse files
using System.Linq;
using UnityEngine.UI;//used to change images / advancing through the storyline
using System;
using TMPro;
using TagLib;
using UnityEngine.SceneManagement;
using Unity.Netcode;
using UnityEngine.Networking;
using File = System.IO.File;

public class FileCleaner : MonoBehaviour
{
    public TMP_Text errorText;
    private Coroutine _ClearError;// or if an error message already exists, stops the ClearError coroutine and starts blank to replace it.
    private string[] adPaths1;//list of full files directories for mp3's in round 1 playlist.
    public GameObject CleanButton;//enabled once directory has been chosen, otherwise requires a directory to be chosen
    public Dropdown myDropDown1;
    private List<string> directories;
    private string currentDirectory;
    private string finalDirectory;
    private TagLib.File dir;//allows for updating of song data via taglib.
    private string performer;
    private string title;
    private int x;

    //Strings below manage pop up options for files missing title / artist / naming convention
    public GameObject PopupOptions;//enabled popup options screen
    public TMP_Text PopupText;//automatically generated text that details which naming convention is missing from file name
    public TMP_InputField PopupTitle;//to enter in Title string
    public TMP_InputField PopupArtist;//to enter in Artist string
    /// <summary>
    /// This is the root of the system drive, for example "C:\", so the playlist path ends up on the
    /// same drive as Windows.
    /// </summary>
    private string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);//determines file path for computer
    private string currentPath = "";//used as reference towards files in popup options

    void Awake()
    {
        Application.targetFrameRate = 30;//trying to save resources for the 2 year old toaster that this is worked on
    }
    void Start()
    {
        currentDirectory = rootDrive + "SyteTo/Mingo/MingoPlaylists/";
        if (errorText != null)
        { errorText.text = ""; }
        CleanButton.SetActive(false);
        GetFolderNames();
    }

    public void GetFolderNames()
    {
        // GetFileName on a folder path returns its last segment, dots and all.
        directories = Directory.GetDirectories(currentDirectory).Select(Path.GetFileName).ToList();//gets the file names of all directories
        if (directories != null)
        {
            // Populate the dropdown with files
            PopulateDropdown1(myDropDown1, directories);
        }
    }

    public void PopulateDropdown1(Dropdown dropdown1, List<string> optionsArray)
    {
        // Add new options
        List<string> newOptions = new List<string>();
        foreach (string option in optionsArray)
        {
            newOptions.Add(option);
        }
        dropdown1.AddOptions(newOptions);
    }
    public void PopulateDropdown2(Dropdown dropdown2, List<string> optionsArray)
    {
        // Add new options
        List<string> newOptions = new List<string>();
        foreach (string option in optionsArray)
        {
            newOptions.Add(option);
        }
        dropdown2.AddOptions(newOptions);
    }

    public void OnChooseSource1()
    {
        errorText.text = "";
        x = myDropDown1.value;
        if (x == 0)
        {
            return;
        }
        // This stops a running Cleaning pass and any pending ClearError timer before the folder is
        // re-read.
        StopAllCoroutines();
        adPaths1 = null;
        CleanButton.SetActive(false);//shown again only for a folder of exactly 75
        // Option 0 of the dropdown is a placeholder that returns early, so folder options are
        // offset by one. Dropdown index 1 maps to directories[0].
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        // The pattern "*.*3" matches any extension ending in 3, such as .mp3. The order of this
        // array sets the track numbers written later.
        adPaths1 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();//sets source directory for selected player data type.
        if (adPaths1.Length == 75)
        {
            CleanButton.SetActive(true);
        }
        else if (adPaths1.Length < 75)
        {
            Error("Not enough MP3s found in round. Should be exactly 75.");
        }
        else if (adPaths1.Length > 75)
        {
            Error("Too many MP3s found in round. Should be exactly 75.");
        }
    }

    public void Clean()
    {
        StartCoroutine(Cleaning());
    }
    /// <summary>
    /// Cleaning stops at the first file that needs user input. ClosePopupOptions starts it again
    /// after the user fixes that file.
    /// </summary>
    IEnumerator Cleaning()
    {
        CleanButton.SetActive(false);
        errorText.text = "Cleaning...";
        // A real-time wait lets the "Cleaning..." text render before the first file is opened,
        // whatever the time scale is.
        yield return new WaitForSecondsRealtime(0.5f);
        if (adPaths1 != null)
        {
            // The counter starts at 1 so it can be shown to the user and used as the track number.
            // Index i - 1 reads the path.
            for (int i = 1; i <= adPaths1.Length; i++)
            {
                errorText.text = "Cleaning... File number " + i.ToString();
                string filePath = adPaths1[i - 1];
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);

                dir = TagLib.File.Create(filePath);
                string _tempPerformerName;
                if (dir.Tag.Performers.Length != 0)
                {
                    var invalidChars = new char[] { '/', '\\', ':', '"', '?', '<', '>', '*', '|' };//invalid file name characters
                    // Splitting on the invalid characters and joining the pieces removes them. For
                    // example, "AC/DC" becomes "ACDC", so it can be compared with a file name.
                    _tempPerformerName = string.Concat(dir.Tag.Performers[0].Split(invalidChars));//setup performer into file safe format
                }
                else
                {
                    OpenPopupOptions(i, filePath, 2);//if performer does not exist, then open popup
                    yield break;
                }
                string _tempTitle;
                if (!string.IsNullOrEmpty(dir.Tag.Title))
                {
                    var invalidChars = new char[] { '/', '\\', ':', '"', '?', '<', '>', '*', '|' };//invalid file name characters
                    _tempTitle = string.Concat(dir.Tag.Title.Split(invalidChars));//insert data into file safe characters
                }
                else
                {
                    OpenPopupOptions(i, filePath, 2);//if title does not exist, then open popup
                    yield break;
                }
                if (fileNameWithoutExtension.Contains(" - "))
                {
                    string[] parts = fileNameWithoutExtension.Split(" - ");
                    // The first two pieces are compared, or the whole name, so a title or artist
                    // holding " - " itself matches too: "A - B - C" passes for title "B" or "B - C".
                    if ((parts[0] != _tempPerformerName || parts[1] != _tempTitle) && fileNameWithoutExtension != _tempPerformerName + " - " + _tempTitle)
                    {
                        OpenPopupOptions(i, filePath, 3);//if data doesn't match meta data and naming convention, then open popup
                        yield break;
                    }
                }
                else
                {
                    OpenPopupOptions(i, filePath, 1);//if file doesn't have the correct file name, then open popup
                    yield break;
                }
                if (dir.Tag.Performers.Length != 0)
                {
                    performer = _tempPerformerName;//gets artist name
                }
                else
                {
                    OpenPopupOptions(i, filePath, 2);//if does not exist, then open popup
                    yield break;
                }
                if (!string.IsNullOrEmpty(_tempTitle))
                {
                    title = _tempTitle;//gets song title
                }
                else
                {
                    OpenPopupOptions(i, filePath, 2);//if does not exist, then open popup
                    yield break;
                }
                // All tags are stripped, so only title, track number and artist are written back
                // by Clean1b. Any other metadata in the file is gone after this step.
                dir.RemoveTags(TagTypes.AllTags);//remove old tags always and only
                dir.Save();
                // The track number is the file's 1-based position in adPaths1. For example, the
                // third file found gets track 3.
                Clean1b(title, performer, i);//sets player and track data
                // Cleaning one file per frame keeps the file-number text updating while the pass
                // runs.
                yield return new WaitForEndOfFrame();
            }
            errorText.text = "Done.";
        }
    }

    private void OpenPopupOptions(int fileNumber, string path, int errorCode)
    {
        errorText.text = "";
        currentPath = path;
        string _tempFileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
        string _tempText = "";
        switch (errorCode)
        {
            case 1:
                {
                    _tempText = "File number " + fileNumber.ToString() + ", with file name \"" + _tempFileNameWithoutExtension + "\", appears to have an incorrect naming convention." +
                        "\n \nPlease enter the proper Title and Artist below.";
                    break;
                }
            case 2:
                {
                    _tempText = "File number " + fileNumber.ToString() + ", with file name \"" + _tempFileNameWithoutExtension + "\", appears to be missing required title and/or artist meta data." +
                        "\n \nPlease enter the proper Title and Artist below. Suggested Title and Artist may be automatically inserted.";
                    break;
                }
            case 3:
                {
                    _tempText = "File number " + fileNumber.ToString() + ", with file name \"" + _tempFileNameWithoutExtension + "\", does not match the meta data title and artist." +
                        "\n \nPlease enter the proper Title and Artist below. Suggested Title and Artist may be automatically inserted.";
                    break;
                }
        }
        PopupText.text = _tempText;
        // Suggestions are filled in only when the name has the " - " separator. Otherwise the
        // fields stay as they were.
        if (_tempFileNameWithoutExtension.Contains(" - "))
        {
            string[] parts = _tempFileNameWithoutExtension.Split(" - ");
            PopupArtist.text = parts[0];//suggests artist and title from the file name
            PopupTitle.text = parts[1];
        }
        PopupOptions.SetActive(true);
    }
    private char[] chars = new char[] { '/', '\\', '?', ':', '*', '"', '<', '>', '|' };//invalid file name characters
    public void ClosePopupOptions()
    {
        // Text made only of spaces passes this check, because only null or empty text is rejected.
        if (!string.IsNullOrEmpty(PopupTitle.text) && !string.IsNullOrEmpty(PopupArtist.text))
        {

            // The values become part of the file name, so characters that are invalid in Windows
            // file names are refused before anything is saved.
            if (PopupArtist.text.IndexOfAny(chars) != -1 || PopupTitle.text.IndexOfAny(chars) != -1)
            {
                Error("Title and Artist cannot contain / \\ ? : * \" < > |");
                return;
            }
            TagLib.File tagFile = TagLib.File.Create(currentPath);
            tagFile.Tag.Title = PopupTitle.text;//sets title and artist for future cleaning
            tagFile.Tag.Performers = new[] { PopupArtist.text };
            tagFile.Save();
            // The new name always ends in .mp3, whatever the file's original extension was.
            string newFileName = PopupArtist.text + " - " + PopupTitle.text + ".mp3";//sets standard naming convention for file
            RenameFile(currentPath, newFileName);//renames the file to the new name in the same directory.
            PopupText.text = "";
            currentPath = "";
            PopupTitle.text = "";
            PopupArtist.text = "";
            PopupOptions.SetActive(false);
            // The folder is re-read after the rename so the new file name is picked up. Cleaning
            // then restarts from file 1, and files already cleaned are rewritten with the same
            // track numbers.
            OnChooseSource1();
            Clean();
        }
        else
        {
            Error("Title and Artist must be included for this file.");
        }
    }

    public void RenameFile(string filePath, string newName)
    {
        var fInfo = new FileInfo(filePath);//creates instance of file
        fInfo.MoveTo(fInfo.Directory.FullName + '/' + newName);//attempt to rename file
    }

    //tool for setting names of clean folders for all media up to the number of files needed for round 1
    public void Clean1a()
    {

        if (adPaths1 != null)
        {
            for(int i = 1; i <= adPaths1.Length; i++)
            {
                errorText.text = "Cleaning... File number " + i.ToString();
                // This assumes every file already has at least one performer. With an empty
                // performers list, Performers[0] throws.
                dir = TagLib.File.Create(adPaths1[i - 1]);
                performer = dir.Tag.Performers[0];
                title = dir.Tag.Title;
                dir.RemoveTags(TagTypes.AllTags);
                dir.Save();
                Clean1b(title, performer, i);
            }
            errorText.text = "Done.";
        }
    }
    public void Clean1b(string _title, string _performer, int _i)
    {
        if (adPaths1 != null)
        {
            dir = TagLib.File.Create(adPaths1[_i - 1]);
            dir.Tag.Title = _title;//sets title
            dir.Tag.Track = (uint)_i;// sets track number
            dir.Tag.Performers = new[] { _performer };//sets artist
            dir.Save();
        }
    }

    public void SceneUnLoader(Button pushed)
    {
        // The scene that owns the pressed button is unloaded through the network scene manager, so
        // a fresh cleaner can be loaded the next time.
        Scene sceneToUnload = pushed.gameObject.scene;//allows for creation of new cleaners each time this is used.
        NetworkManager.Singleton.SceneManager.UnloadScene(sceneToUnload);
    }

    /// <summary>
    /// A new message replaces the current one and restarts the four-second clear timer. This stops
    /// an older timer from blanking the new text early.
    /// </summary>
    private void Error(string message)
    {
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
        yield return new WaitForSecondsRealtime(4);
        errorText.text = "";
    }
}
