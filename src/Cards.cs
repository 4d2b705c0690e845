/*
 * Builds printable bingo card images that pair two games, with one card drawn on top and one on
 * the bottom. The user picks how many games to run, a playlist folder for each game, and a start
 * and end card number. The game count is rounded up to an even number so that games can be printed
 * in pairs. Choosing a folder loads that game's audio paths and checks that their track tags run
 * 1, 2, 3 in file order; Clean1 and Clean2 write that order. PrintCards then reads each card's
 * song numbers from a CSV, fills both halves with the song titles, and renders the camera to a PNG
 * file for each card and pair.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ookii.Dialogs;
using System;
using System.Data;
using TagLib;
using SFB;
using Unity.Netcode;
using UnityEngine.SceneManagement;

public class Cards : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI G1Number;
    [SerializeField] public TextMeshProUGUI G2Number;
    [SerializeField] public TextMeshProUGUI G1Top;
    [SerializeField] public TextMeshProUGUI G2Top;
    [SerializeField] public TextMeshProUGUI G1Bottom;
    [SerializeField] public TextMeshProUGUI G2Bottom;
    [SerializeField] public TextMeshProUGUI TopCardNumb;
    [SerializeField] public TextMeshProUGUI BottomCardNumb;
    
    /// <summary>
    /// Root folder whose subfolders are the playlists. Awake builds it from the system drive root.
    /// </summary>
    string currentDirectory;
    /// <summary>
    /// Playlist folder names only, without paths, in the order that GetFolderNames found them.
    /// </summary>
    List<string> directories;
    string finalDirectory;

    [SerializeField] public TMP_InputField CardRangeStart;
    [SerializeField] public TMP_InputField CardRangeEnd;
    [SerializeField] public GameObject CreateButton;

    int numb1;               // lowest card number to generate
    int numb2;               // highest card number to generate

    [SerializeField] public TMP_InputField NumberOfGamesInput;
    private int NumOfGames;
    private string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);

    [SerializeField] public Toggle MatchCardTops;
    [SerializeField] public Toggle MatchCardBottoms;
    [SerializeField] public Toggle MatchFreeImages;

// multi game 
    [SerializeField] public GameObject Game1;
    [SerializeField] public GameObject Game2;
    [SerializeField] public GameObject Game3;
    [SerializeField] public GameObject Game4;
    [SerializeField] public GameObject Game5;
    [SerializeField] public GameObject Game6;
    [SerializeField] public GameObject Game7;
    [SerializeField] public GameObject Game8;
    [SerializeField] public GameObject Game9;
    [SerializeField] public GameObject Game10;

    /// <summary>
    /// Game1 to Game10 in fixed order. Index n holds game n+1 and lines up with slot n of adPaths.
    /// </summary>
    List<GameObject> Games;
    
    #region [   Card Data Info  ]

    /// <summary>
    /// The next four lists are filled in StartPrintCards from the active games in Games order, so
    /// index j refers to the j-th active game.
    /// </summary>
    List<string> TopTexts;
    List<string> BottomTexts;

    List<string> GameNumberTexts;

    List<RawImage> FreeImages;

    #endregion

    /// <summary>
    /// The 24 song numbers of the card being printed: fields 1 to 24 of its CSV line.
    /// </summary>
    private List<string> CardToPrint1 = new List<string>();
    /// <summary>
    /// The dropdown value from the most recent folder choice.
    /// </summary>
    private int x;

    #region [   Directory Variables  ]
    /// <summary>
    /// Full paths of the audio files for game 1; adPaths2 to adPaths10 hold games 2 to 10. Each
    /// array stays null until its dropdown picks a folder.
    /// </summary>
    string [] adPaths1;
    string [] adPaths2;          
	string [] adPaths3;
    string [] adPaths4;
    string [] adPaths5;
    string [] adPaths6;
    string [] adPaths7;
    string [] adPaths8;
    string [] adPaths9;
    string [] adPaths10;

    /// <summary>
    /// Jagged view of the ten path arrays. PrintCards rebuilds it on each run so it picks up the
    /// latest folder choices.
    /// </summary>
    string [][] adPaths;

    byte[] fileData1;

    Texture2D tex;

    #endregion

    public RawImage FreeOne;
    public RawImage FreeTwo;
    /// <summary>
    /// Song title squares of the top card (Boxes1) and the bottom card (Boxes2). Each box b is
    /// filled from song field b, so a half can hold at most 24 boxes.
    /// </summary>
    public TextMeshProUGUI[] Boxes1;
    public TextMeshProUGUI[] Boxes2;

    [SerializeField] public UnityEngine.UI.Text errorText;
    [SerializeField] public TMP_Text errorText2;
    [SerializeField] public Camera camera1;

    /// <summary>
    /// Set once the start and end card numbers have been submitted. StartPrintCards needs both.
    /// </summary>
    bool numbChosen1;
    bool numbChosen2;

    /// <summary>
    /// Field shared across yields of PrintCards. It is opened again for each pair of games.
    /// </summary>
    StreamReader strReader;
    /// <summary>
    /// TagLib handle, performers and title shared by Clean1, Clean2 and the folder checks.
    /// </summary>
    TagLib.File dir;
    string[] performers;
    string title;

    List<int> CardNumbers;

    void Awake()
    {
        numbChosen1 = false;
        numbChosen2 = false;
        // The create button stays hidden until SubmitTo has received an end number.
        CreateButton.SetActive(false);

        currentDirectory = $"{rootDrive}SyteTo/Mingo/MingoPlaylists/";
    }
    void Start()
    {
        Games = new List<GameObject>{Game1, Game2, Game3, Game4, Game5, Game6, Game7, Game8, Game9, Game10};
        // Games must be built before GetFolderNames, which walks it to fill the dropdowns.
        GetFolderNames();
    } 

    /// <summary>
    /// When the match toggle is on, the one chosen image goes to every active game. Otherwise it
    /// goes only to the game whose number field contains the pressed button.
    /// </summary>
    public void OnFreeImageSelect(Button GameNumber)
    {
        if(MatchFreeImages.isOn)
        {
            var extensions = new[] 
            {
                new ExtensionFilter("Image Files", "png", "jpg", "jpeg" ),
                new ExtensionFilter("All Files", "*" ),
            };
            var paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false);
            
            foreach(GameObject game in Games)
            {
                if(game.activeSelf)
                {
                    LoadImg1(paths, game.GetComponentsInChildren<TMP_InputField>()[0]);
                }          
            }
        }
        else
        { 
            var gameNumberField = GameNumber.GetComponentsInParent<TMP_InputField>()[0];
            var extensions1 = new[] 
            {
                new ExtensionFilter("Image Files", "png", "jpg", "jpeg" ),
                new ExtensionFilter("All Files", "*" ),
            };
            var paths1 = StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions1, false);
            LoadImg1(paths1, gameNumberField);
        }
    }

    /// <summary>
    /// Does nothing when the dialog returns no path (cancelled) or the path is not a file. The 2x2
    /// texture is only a starting size; LoadImage resizes it to the image. The texture is shown in
    /// the first RawImage under the game number field, which StartPrintCards later reads back.
    /// </summary>
    private void LoadImg1(string[] filePath, TMP_InputField gameNumberField)
        {
            if (filePath.Length > 0)
            {
                if (System.IO.File.Exists(filePath[0]))
                {
                    fileData1 = System.IO.File.ReadAllBytes(filePath[0]);
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(fileData1);
                    gameNumberField.GetComponentsInChildren<RawImage>()[0].texture = tex;
                }
            }
        }
    
    /// <summary>
    /// Rewrites the tags of every file in adPaths1, so a round 1 folder must be chosen first. For
    /// file i (1-based), the title and performers are saved before all tags are removed and the
    /// file is saved. Clean2 then writes them back along with track number i. Example: the third
    /// path ends with Track = 3, which is the order the OnChooseSource checks expect.
    /// </summary>
    public void Clean1()
    {
        for (int i = 1; i <= adPaths1.Length; i++)
        {
            dir = TagLib.File.Create(adPaths1[i - 1]);
            performers = dir.Tag.Performers;
            title = dir.Tag.Title;
            dir.RemoveTags(TagTypes.AllTags);
		    dir.Save();
            Clean2(title, performers, i);
        }
    }

    /// <summary>
    /// Opens the file again after the strip has been saved, so only title, track and performers are
    /// written back.
    /// </summary>
    public void Clean2(string _title, string[] _performers, int _i)
    {
        dir = TagLib.File.Create(adPaths1[_i - 1]);
        dir.Tag.Title = _title;
        dir.Tag.Track = (uint)_i;
        dir.Tag.Performers = _performers;
        dir.Save();
    }

    /// <summary>
    /// Fills only the dropdowns of games that are active at this point.
    /// </summary>
    public void GetFolderNames()
    {
        directories = Directory
         .GetDirectories(currentDirectory)
         .Select(Path.GetFileName)
         .ToList();
        if(directories != null)
        {
            foreach(GameObject game in Games)
            {
                if(game.activeSelf)
                {
                    TMP_Dropdown dropdown = game.GetComponentInChildren<TMP_Dropdown>();
                    if(dropdown != null)
                    {
                        PopulateDropdown(dropdown, directories);
                    }    
                } 
            }  
        }
    }

    /// <summary>
    /// AddOptions appends after whatever options the dropdown already holds.
    /// </summary>
    public void PopulateDropdown(TMP_Dropdown dropdown, List<string> optionsArray)
    {
        List<string> options = new List<string>();
         
        foreach (string option in optionsArray)
        {
            options.Add(option);
        } 
        
        dropdown.AddOptions(options);
    }

    /// <summary>
    /// Value 0 returns without loading, and value x reads directories[x - 1]. This mapping holds
    /// when the dropdown has exactly one option before the appended folder names. Only files whose
    /// extension ends in 3 are listed. File i in the array must carry track tag i+1. The first file
    /// that does not shows the message and stops the scan, but the array stays loaded.
    /// </summary>
    public void OnChooseSource1(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }

        adPaths1 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths1 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths1.Length; i++)
		{
			string filePath = adPaths1[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 1 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
            Debug.Log("Did not catch " + i);
		}
    }
    
    /// <summary>
    /// Same as OnChooseSource1 for game 2, filling adPaths2.
    /// </summary>
    public void OnChooseSource2(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }
        adPaths2 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths2 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths2.Length; i++)
		{
			string filePath = adPaths2[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 2 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 3, filling adPaths3.
    /// </summary>
    public void OnChooseSource3(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        
        if(x == 0) {
            return;
        }

        adPaths3 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths3 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        
        for (int i =0; i < adPaths3.Length; i++)
		{
			string filePath = adPaths3[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 3 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 4, filling adPaths4.
    /// </summary>
    public void OnChooseSource4(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }
     
        adPaths4 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths4 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();
 
        for (int i =0; i < adPaths4.Length; i++)
		{
			string filePath = adPaths4[i];
           dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 4 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 5, filling adPaths5.
    /// </summary>
    public void OnChooseSource5(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }

        adPaths5 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths5 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths5.Length; i++)
		{
			string filePath = adPaths5[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 5 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 6, filling adPaths6.
    /// </summary>
    public void OnChooseSource6(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }

        adPaths6 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths6 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths6.Length; i++)
		{
			string filePath = adPaths6[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 6 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 7, filling adPaths7.
    /// </summary>
    public void OnChooseSource7(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }

        adPaths7 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths7 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths7.Length; i++)
		{
			string filePath = adPaths7[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 7 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 8, filling adPaths8.
    /// </summary>
    public void OnChooseSource8(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }
     
        adPaths8 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths8 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();
 
        for (int i =0; i < adPaths8.Length; i++)
		{
			string filePath = adPaths8[i];
           dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 8 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Same as OnChooseSource1 for game 9, filling adPaths9.
    /// </summary>
    public void OnChooseSource9(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }

        adPaths9 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths9 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths9.Length; i++)
		{
			string filePath = adPaths9[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 9 playlist has not been cleaned! Please use File Cleaner.");
                return;
            }
		}
    }

    /// <summary>
    /// Game 10 version. Its loop has no return, so it shows the message for each file that does not
    /// match, not just the first one.
    /// </summary>
    public void OnChooseSource10(TMP_Dropdown DropDown)
    {
        x = DropDown.value;

        if(x == 0) { return; }

        adPaths10 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths10 = Directory.GetFiles(finalDirectory, "*.*3").Select(Path.GetFullPath).ToArray();

        for (int i =0; i < adPaths10.Length; i++)
		{
			string filePath = adPaths10[i];
            dir = TagLib.File.Create(filePath);
            if(dir.Tag.Track != (uint)(i+1))
            {
                Error2("It appears your Round 10 playlist has not been cleaned! Please use File Cleaner.");
            }
		}
    }

    public void StartPrintCards()                      // generates images of cards 
    {
        // The range must be at least two cards within 1 to 5000. Example: a start of 5 with an end
        // of 5 is rejected, and a start of 5 with an end of 9 prints cards 5 to 9.
        if(numb1 < 1 || numb1 > 4999 || numb2<= numb1 || numb2 > 5000)
        {
            Error("Selected cards out of range 1-5000");
            return;
        }
        
        if(numbChosen1 && numbChosen2)
        {
            TopTexts = new List<string>();
            BottomTexts = new List<string>();
            GameNumberTexts = new List<string>();
            FreeImages = new List<RawImage>();

            foreach(GameObject game in Games)
            {
                if(game.activeSelf)
                {
                    // Input field order per game: 0 is the game number, 1 is the top text and 2 is
                    // the bottom text. The first RawImage is the free image.
                    TopTexts.Add(game.GetComponentsInChildren<TMP_InputField>()[1].text);
                    BottomTexts.Add(game.GetComponentsInChildren<TMP_InputField>()[2].text);
                    GameNumberTexts.Add(game.GetComponentsInChildren<TMP_InputField>()[0].text);
                    FreeImages.Add(game.GetComponentInChildren<RawImage>());

                }
            }

            // Card numbers in ascending order. PrintCards depends on this to read the CSV one line
            // after another.
            CardNumbers = new List<int>();

            for(int i = numb1; i <=numb2; ++i)
            {
                CardNumbers.Add(i);
            }

            StartCoroutine(PrintCards());
        }
    }

    /// <summary>
    /// Prints games in pairs (j, j+1): game j on the top half and game j+1 on the bottom half, with
    /// the same card number on both. For each pair, the CSV is read from the start again.
    /// </summary>
    IEnumerator PrintCards()
    {
        int i; // card index
        int j; // game index
        int songNumber;
        int b;
        string line;
        string card;
        string[] fields;

        adPaths = new string[10][];        // loading paths for use
        adPaths[0] = adPaths1;
        adPaths[1] = adPaths2;
        adPaths[2] = adPaths3;
        adPaths[3] = adPaths4;
        adPaths[4] = adPaths5;
        adPaths[5] = adPaths6;
        adPaths[6] = adPaths7;
        adPaths[7] = adPaths8;
        adPaths[8] = adPaths9;
        adPaths[9] = adPaths10;
        
        // NumOfGames is even after NumberOfGames. Example: 4 games gives j = 0 and j = 2, so the
        // pairs are games 1&2 and 3&4.
        for(j =0; j < NumOfGames-1; j+=2)            // -1 acctually 2 games j +2 to be used
        {
            strReader = new StreamReader($"{rootDrive}SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv");
            // Reads numb1 - 1 lines, so the next line read is line numb1. This assumes line k
            // holds card k. At end of file it waits one frame and keeps looping.
            for(i = 1; i < numb1; ++i)                          // skipping to the number we want to print
            {
                var data = strReader.ReadLine();
                if(data == null)
                {
                    yield return null;
                }
            }
            // The 5000 bound matches the range limit. The Count check skips the extra passes.
            for(i = 0; i < 5000; ++i)
            {
                if(i < CardNumbers.Count)
                {
                    card = "Card " + CardNumbers[i].ToString();
                    CardToPrint1 = new List<string>();
                    fields = null;
                    line = strReader.ReadLine();
                    // The file ends before the range does: this pair stops and the next one prints.
                    if(line == null)
                    {
                        break;
                    }
                    // A line that does not contain the expected label does not fill the boxes, and
                    // the capture below still runs for that card number.
                    if(line.Contains(card))
                    {
                        fields = line.Split(',');
                        for (int a = 1; a <= 24; ++a)
                        {
                            CardToPrint1.Add(fields[a]);
                        }
                        
                        for (b = 0; b < Boxes1.Length; ++b)             // iterating through each object to change it
                        {
                            // A square's value is a 1-based song number, so songNumber-1 indexes the path
                            // array. This relies on the track order checked when the folder was
                            // chosen.
                            songNumber = int.Parse(CardToPrint1[b]);
                            var tagFile1 = TagLib.File.Create(adPaths[j][songNumber-1]);
                            var tagFile2 = TagLib.File.Create(adPaths[j+1][songNumber-1]);
                            // A half is filled only when its song has a title and a nonzero track
                            // number. Otherwise an error is shown, the coroutine waits one second,
                            // and that box keeps its previous text.
                            if(tagFile1.Tag.Title != null && tagFile1.Tag.Track != 0) 
                            {
                                G1Top.text = TopTexts[j];
                                G1Bottom.text = BottomTexts[j];
                                G1Number.text = "Game " + GameNumberTexts[j];
                                FreeOne.texture = FreeImages[j].texture;
                                TopCardNumb.text = (CardNumbers[i]).ToString();
                                Boxes1[b].text = tagFile1.Tag.Title;
                            }
                            else
                            {
                                Error("title/number meta error 1");
                                yield return new WaitForSeconds(1);
                            }
                            if(tagFile2.Tag.Title != null && tagFile2.Tag.Track != 0)
                            {
                                G2Top.text = TopTexts[j+1];
                                G2Bottom.text = BottomTexts[j+1];
                                G2Number.text = "Game " + GameNumberTexts[j+1];
                                FreeTwo.texture = FreeImages[j+1].texture;
                                BottomCardNumb.text = (CardNumbers[i]).ToString();
                                Boxes2[b].text = tagFile2.Tag.Title;
                            }
                            else 
                            {
                                Error("title/number meta error 2");
                                yield return new WaitForSeconds(1);
                            }
                            
                        }
                    }
                    else 
                    {
                        Error("card range error");
                        yield return new WaitForSeconds(1);
                        yield return null;
                    }
                    errorText.text = "Creating Card " + CardNumbers[i];
                    // Waits for the capture to finish before moving to the next card, so each PNG
                    // shows this card's text.
                    yield return StartCoroutine(SaveCardAsImage(CardNumbers[i], GameNumberTexts[j], GameNumberTexts[j+1]));
                }
            }
            strReader.Close();
        }
        Error("Complete");
    }
    /// <summary>
    /// Shuffles in place from the last index down, swapping each slot with a random index from 0 to
    /// i. Random.Range with int bounds excludes the maximum, so i + 1 is needed to let a slot stay
    /// where it is.
    /// </summary>
    public static void ShuffleArray<T>(T [] arr)
    {
        for (int i = arr.Length - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            var temp = arr[i];
            arr[i] = arr[j];
            arr[j] = temp;
        }
    }
    /// <summary>
    /// Makes the camera's target texture active so that ReadPixels copies the rendered card. It
    /// restores the previous active texture at the end. The file is overwritten if it exists and is
    /// named by card and pair. Example: card 12 of games 1 and 2 is saved as
    /// Card_12_Game_1&amp;2.png.
    /// </summary>
    private IEnumerator SaveCardAsImage(float cardNumber, string gameNumber1, string gameNumber2)
    {
        RenderTexture currentRT = RenderTexture.active;
        RenderTexture.active = camera1.targetTexture;

        camera1.Render();

        Texture2D image = new Texture2D(camera1.targetTexture.width, camera1.targetTexture.height);
        image.ReadPixels(new UnityEngine.Rect(0, 0, camera1.targetTexture.width, camera1.targetTexture.height), 0, 0);
        byte[] bytes = image.EncodeToPNG();
        var dstPath = $"{rootDrive}SyteTo/Mingo/MingoCards/Card_" + cardNumber + "_Game_" + gameNumber1 + "&" + gameNumber2 + ".png";
        FileStream fs = System.IO.File.Open(dstPath, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fs);
        writer.Write(bytes);
        fs.Close();
        // Frees the temporary texture, which would otherwise stay in memory for every card
        // printed.
        Destroy(image);

        RenderTexture.active = currentRT;
        yield return true;
    }

    /// <summary>
    /// Odd counts up to 9 are raised by one so games can print in pairs: 3 becomes 4 and 7 becomes
    /// 8. Counts above 10 are capped at 10. The first NumOfGames games are activated and numbered 1
    /// to n. SetTextWithoutNotify keeps the field's change listeners from firing.
    /// </summary>
    public void NumberOfGames()
    {
        if (NumberOfGamesInput.text == "") { return; }

        NumOfGames = int.Parse(NumberOfGamesInput.text);      

        // verify game is odd
        if(NumOfGames == 1 || NumOfGames == 3 || NumOfGames == 5 || NumOfGames == 7 || NumOfGames == 9)
        {
            NumOfGames++;
            NumberOfGamesInput.text = NumOfGames.ToString();
        }
        // only max 10 games at a time
        if(NumOfGames > 10) 
        {
            NumOfGames = 10;
            NumberOfGamesInput.text = "10";
        }
        
        foreach(GameObject game in Games)
        {
            game.SetActive(false);
        }
        for(int i = 0; i < NumOfGames; ++i)
        {
            Games[i].SetActive(true);
            Games[i].GetComponentsInChildren<TMP_InputField>()[0].SetTextWithoutNotify((i + 1).ToString());
        }
    }

    /// <summary>
    /// When the match toggle is on, the top text is copied to field 1 of every active game.
    /// CardBottomTexts does the same with field 2.
    /// </summary>
    public void CardTopTexts(TMP_InputField field)
    {
        if(MatchCardTops.isOn)
        {
            foreach(GameObject game in Games)
            {
                if(game.activeSelf)
                {
                    game.GetComponentsInChildren<TMP_InputField>()[1].text = field.text;
                }
            }
        }        
    }
    public void CardBottomTexts(TMP_InputField field)
    {
        if(MatchCardBottoms.isOn)
        {
            foreach(GameObject game in Games)
            {
                if(game.activeSelf)
                {
                    game.GetComponentsInChildren<TMP_InputField>()[2].text = field.text;
                }
            }
        }
    }

    /// <summary>
    /// int.Parse throws on text that is not a number, and the flag is then left unset.
    /// </summary>
    public void SubmitFrom()
    {
        numb1 = int.Parse(CardRangeStart.text);
        numbChosen1 = true;
    }

    public void SubmitTo()
    {
        numb2 = int.Parse(CardRangeEnd.text);
        numbChosen2 = true;
        CreateButton.SetActive(true);
    }
    
    Coroutine _ClearError;
    Coroutine _ClearError2;
    /// <summary>
    /// Stops any pending clear so that an older timer cannot blank this newer message. The message
    /// clears after 4 real-time seconds. Error2 works the same way on errorText2, clearing after 5
    /// seconds.
    /// </summary>
    void Error(string message)
    {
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

    void Error2(string message)
    {
        if (_ClearError2!= null)
        {
            StopCoroutine(_ClearError2);
            errorText2.text = "";
        }
        errorText2.text = message;

        _ClearError2 = StartCoroutine(ClearError2());
    }
    IEnumerator ClearError2()
    {
        yield return new WaitForSecondsRealtime(5);   
        errorText2.text = "";
    }

    /// <summary>
    /// Unloads the scene that contains the pressed button through Netcode's network scene manager.
    /// </summary>
    public void SceneUnLoader(Button pushed)
    {
        var s = pushed.gameObject.scene;
        NetworkManager.Singleton.SceneManager.UnloadScene(s);   
    }

    
} 
