/*
 * Turns rows of a card CSV into PNG images, one per card number in a chosen range and per active
 * game panel. Each panel picks a playlist subfolder, whose audio and video files are listed into
 * that panel's path array. Each of a card's numbers is a 1-based index into that array, and the
 * file's title tag is written into a text box. Start builds the ten-panel list and fills the
 * folder dropdowns. NumberOfGames, the source dropdowns and the From/To range inputs must all be
 * set before StartPrintCards. StartPrintCards snapshots the panels' texts and images, then the
 * PrintCards coroutine renders and saves each card in turn through SaveCardAsImage.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SFB;

using NAudio.Wave;
using TMPro;
using TagLib;

public class CardsSingle : MonoBehaviour
{
    [SerializeField]
    public TextMeshProUGUI G1Number, G1Top, G1Bottom, TopCardNumb;
    /// <summary>
    /// System drive root taken from the system directory, for example "C:\" on Windows; every
    /// folder and file path below is built on it.
    /// </summary>
    string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);
    string currentDirectory;
    string finalDirectory;
    /// <summary>
    /// Playlist subfolder names, in the same order as the dropdown options added after each panel's
    /// first option.
    /// </summary>
    List<string> directories;
    public TMP_InputField CardRangeStart, CardRangeEnd;

    public GameObject CreateButton;

    int numb1, numb2;

    public TMP_InputField NumberOfGamesInput;
    int NumOfGames;

	public Toggle MatchCardTops, MatchCardBottoms, MatchFreeImages;



	public GameObject Game1;
    public GameObject Game2;

    public GameObject Game3;
    public GameObject Game4;

    public GameObject Game5;
    public GameObject Game6;

    public GameObject Game7;
    public GameObject Game8;

    public GameObject Game9;
    public GameObject Game10;

    /// <summary>
    /// The ten panels in order, so panel i pairs with adPaths{i+1} and with game number i+1.
    /// </summary>
    List<GameObject> Games;

    List<string> CardToPrint1 = new List<string>();
    /// <summary>
    /// Filled from active panels only, in panel order. Each panel's input fields are read by index:
    /// [0] game number, [1] top text, [2] bottom text.
    /// </summary>
    List<string> TopTexts, BottomTexts, GameNumberTexts;

    List<RawImage> FreeImages;


    void Awake()
    {
        // Both range inputs must be submitted again before StartPrintCards will print.
        numbChosen1 = false;
        numbChosen2 = false;
        CreateButton.SetActive(false);
        // Subfolders of this folder become the dropdown options; each holds the media files for
        // one playlist.
        currentDirectory = rootDrive + "SyteTo/Mingo/MingoPlaylists/";
    }

    // Start is called before the first frame update
    void Start()
    {
        Games = new List<GameObject>();
        Games.Add(Game1);
        Games.Add(Game2);
        Games.Add(Game3);
        Games.Add(Game4);
        Games.Add(Game5);
        Games.Add(Game6);
        Games.Add(Game7);
        Games.Add(Game8);
        Games.Add(Game9);
        Games.Add(Game10);

        // Runs after Games is filled, because GetFolderNames only fills dropdowns on panels that
        // are already active.
        GetFolderNames();
    }

    int x;
    /// <summary>
    /// One list of media file paths per panel. Each stays null until that panel's dropdown picks a
    /// folder.
    /// </summary>
    string[] adPaths1, adPaths2, adPaths3, adPaths4, adPaths5, adPaths6, adPaths7, adPaths8, adPaths9, adPaths10;
	public void OnFreeImageSelect(Button GameNumber)
    {

		// With matching on, a single chosen file becomes the free image of every active panel;
		// otherwise only the clicked panel's image changes.
		if (MatchFreeImages.isOn)
        {
			var extensions = new[] {
			new ExtensionFilter("Image Files", "png", "jpg", "jpeg"),
			new ExtensionFilter("All Files", "*"),
			};

			string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false);

			foreach (GameObject game in Games)
            {
                if(game.activeSelf)
					LoadImg1(paths, game.GetComponentsInChildren<TMP_InputField>()[0]);

			}
		}
        else
        {
			// The button sits under the panel's game number field, so the first TMP_InputField
			// among its parents is that field, and its RawImage child is the target.
			TMP_InputField gameNumberField = GameNumber.GetComponentsInParent<TMP_InputField>()[0];

			var extensions = new[] {
			new ExtensionFilter("Image Files", "png", "jpg", "jpeg"),
			new ExtensionFilter("All Files", "*"),
			};

			string[] paths = StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false);

			LoadImg1(paths, gameNumberField);
		}
        
	}

	public void OnChooseSource1(TMP_Dropdown DropDown)
    {
        // Option 0 is treated as "nothing chosen"; option n maps to directories[n - 1].
        x = DropDown.value;
        if(x == 0)
        {
            return;
        }

        adPaths1 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        // "*.*3" and "*.*4" match any extension ending in 3 or 4, such as .mp3 or .mp4. Union
        // drops paths found by more than one pattern, and the resulting order sets which file a
        // card number refers to.
        adPaths1 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource2(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }

        adPaths2 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths2 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource3(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }

        adPaths3 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths3 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource4(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }

        adPaths4 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths4 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource5(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }

        adPaths5 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths5 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource6(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }

        adPaths6 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths6 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource7(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }


        adPaths7 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths7 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource8(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }


        adPaths8 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths8 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource9(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }


        adPaths9 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths9 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }
    public void OnChooseSource10(TMP_Dropdown DropDown)
    {
        x = DropDown.value;
        if (x == 0)
        {
            return;
        }


        adPaths10 = null;
        finalDirectory = currentDirectory + directories[x - 1] + "/";
        adPaths10 = (Directory.GetFiles(finalDirectory, "*.*3").Union(Directory.GetFiles(finalDirectory, "*.*4")).Union(Directory.GetFiles(finalDirectory, "*.avi")).Union(Directory.GetFiles(finalDirectory, "*.AVI")).Select(Path.GetFullPath).ToArray());
    }



	public void StartPrintCards()
    {
        // Example: From 10 and To 20 passes and prints cards 10 through 20, eleven in all. From 0,
        // a To equal to From, or a To of 5001 is refused.
        if(numb1 < 1 || numb1 > 4999 || numb2 <= numb1 || numb2 > 5000)
        {
            Error("Selected cards out of range 1-5000");
            return;
        }

        //Checks that both Card Range inputs are chosen
        if (numbChosen1 == true && numbChosen2 == true)
        {
            TopTexts = new List<string>();
            BottomTexts = new List<string>();
            GameNumberTexts = new List<string>();
            FreeImages = new List<RawImage>();

			foreach (GameObject game in Games)
            {
                if (game.activeSelf)
                {
					// Each call gathers the child fields afresh in hierarchy order, so the panel
					// layout must keep game number, top and bottom fields in that order.
					TopTexts.Add(game.GetComponentsInChildren<TMP_InputField>()[1].text);
					BottomTexts.Add(game.GetComponentsInChildren<TMP_InputField>()[2].text);
					GameNumberTexts.Add(game.GetComponentsInChildren<TMP_InputField>()[0].text);

					FreeImages.Add(game.GetComponentInChildren<RawImage>());
				}
            }

            // Every number from numb1 to numb2 inclusive, so CardNumbers[k] is numb1 + k and lines
            // up with the k-th CSV line read after the skip.
            CardNumbers = new List<int>();
            for (int num = numb1; num <= numb2; num++)
            {
                CardNumbers.Add(num);
            }

            StartCoroutine(PrintCards());
        }
    }

	byte[] fileData1;
    Texture2D tex;
	public RawImage FreeOne;

	public TextMeshProUGUI[] Boxes1;
    public Text errorText;

    public Camera camera1;

    bool numbChosen1;
    bool numbChosen2;

    string[][] adPaths;

	IEnumerator PrintCards()
    {
        //Read File
        string row = null;
        // Built at print time so it holds the latest dropdown choices; adPaths[i] belongs to panel
        // i.
        adPaths = new string[][] { adPaths1, adPaths2, adPaths3, adPaths4, adPaths5, adPaths6, adPaths7, adPaths8, adPaths9, adPaths10 };

        // NumOfGames panels are active and they are the first ones, so index i also matches
        // TopTexts, BottomTexts, GameNumberTexts and FreeImages. If NumOfGames is 0, nothing is
        // printed.
        for (int i = 0; i < NumOfGames; i++)
        {
            // The sheet is reopened for every game, so each game prints the same card rows with
            // its own media folder.
            strReader = new StreamReader(rootDrive + "SyteTo/SystemFiles/Mingo/Cards/CardSaver.csv");
            //Go to last known card position
            for (int num = 1; num < numb1; num++)
            {
                if (strReader.ReadLine() == null)
                {
                    yield return null;
                }
            }
            //Print Cards
            for (int numb = 0; numb < 5000; numb++)
            {
                // Only the first CardNumbers.Count passes do any work, so the loop walks the card
                // list once.
                if (numb < CardNumbers.Count)
                {
                    CardToPrint1 = new List<string>();

                    string[] CardBoxNumbs = null;

                    row = strReader.ReadLine();
                    // The sheet ends before the range does: this game stops and the next one prints.
                    if (row == null)
                    {
                        break;
                    }

                    if (row.Contains("Card " + CardNumbers[numb].ToString()))
                    {
                        // Field 0 holds the card label and fields 1 to 24 hold the card's numbers,
                        // so a row needs at least 25 comma-separated fields.
                        string[] fields = row.Split(',');
                        for (int num = 1; num <= 24; num++)
                        {
                            CardToPrint1.Add(fields[num]);
                        }

                        int songNumber = 0;
                        // Box i2 shows the title for the card's i2-th number, so Boxes1 may have
                        // at most 24 entries.
                        for (int i2 = 0; i2 < Boxes1.Length; i2++)
                        {
                            songNumber = int.Parse(CardToPrint1[i2]);
                            //Check for meta
                            TagLib.File data = TagLib.File.Create(adPaths[i][songNumber - 1]);

                            // Clean2 gives every file a track number from 1 up, which clears the
                            // Track check here. The wait uses scaled time, so the coroutine stalls
                            // while timeScale is 0.
                            if (data.Tag.Title == null || data.Tag.Track == 0)
                            {
                                Error("title/number meta error 1");
                                yield return new WaitForSeconds(1);
                            }
                            else
                            {
                                G1Top.text = TopTexts[i];
                                G1Bottom.text = BottomTexts[i];
                                G1Number.text = "Game " + GameNumberTexts[i];

                                // Shares the texture object from the game's panel image rather
                                // than copying its pixels.
                                FreeOne.texture = FreeImages[i].texture;

                                //Number in Top
                                TopCardNumb.text = CardNumbers[numb].ToString();

                                //print title
                                Boxes1[i2].text = data.Tag.Title;
                            }
                        }
                    }
                    else
                    {
                        // The capture below still runs for this card number after the wait.
                        Error("card range error");
                        yield return new WaitForSeconds(1);
                        yield return null;
                    }

                    errorText.text = "Creating Card " + CardNumbers[numb].ToString();
                    // Waiting for the save to finish keeps the next card's texts from changing
                    // before this one is captured.
                    yield return StartCoroutine(SaveCardAsImage(CardNumbers[numb], GameNumberTexts[i]));
                }

            }
            strReader.Close();
        }
        Error("Complete");
    }

    public static void ShuffleArray<T>(T[] arr)
    {
        // In-place Fisher–Yates shuffle. Range with int arguments excludes the upper bound, so r
        // runs from 0 to i inclusive.
        for (int i = arr.Length - 1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    void LoadImg1(string[] filePath, TMP_InputField gameNumberField)
    {
        // A cancelled dialog returns an empty array, and then nothing changes.
        if (filePath.Length > 0)
        {
            if (System.IO.File.Exists(filePath[0]))
            {

                fileData1 = System.IO.File.ReadAllBytes(filePath[0]);
                // The starting 2×2 size is a placeholder, since LoadImage replaces it.
                tex = new Texture2D(2, 2);
                tex.LoadImage(fileData1);  //..this will auto-resize the texture dimensions.

                // The first RawImage under the given field is the panel's free-image preview,
                // which StartPrintCards later collects.
                gameNumberField.GetComponentsInChildren<RawImage>()[0].texture = tex;
            }
        }
    }
    IEnumerator SaveCardAsImage(float cardNumber, string gameNumber)
    {
        // The previous active RenderTexture is stored and restored at the end, so other rendering
        // is not left pointing at the camera's target.
        RenderTexture rt = RenderTexture.active;
        RenderTexture.active = camera1.targetTexture;

        camera1.Render();

        //write the current active RenderTexture to a PNG
        Texture2D image = new Texture2D(camera1.targetTexture.width, camera1.targetTexture.height);
        // ReadPixels copies from the active RenderTexture, which must be camera1's target. camera1
        // therefore needs a targetTexture, or the width lookup fails.
        image.ReadPixels(new Rect(0, 0, camera1.targetTexture.width, camera1.targetTexture.height), 0, 0);
        byte[] bytes = image.EncodeToPNG();

        // For example, card 12 of game "3" is written as Card_12_Game_3_Single.png; float 12
        // prints as "12". FileMode.Create overwrites an earlier image with the same name.
        FileStream file = System.IO.File.Open(rootDrive + "SyteTo/Mingo/MingoCards/Card_" + cardNumber.ToString() + "_Game_" + gameNumber + "_Single.png", FileMode.Create);
        BinaryWriter file1 = new BinaryWriter(file);
        file1.Write(bytes);
        file.Close();

        //do the destroy right away
        Destroy(image);

        RenderTexture.active = rt;
        // Yielding lets the caller's yield resume on the next frame.
        yield return true;
    }

    /////////Tag Clean Up
    public void Clean1()
    {
        //Grabbing File Location
        for (int i1 = 1; i1 <= adPaths1.Length; i1++)
        {
            // Works only on the first panel's files. adPaths1 must be set by OnChooseSource1
            // first.
            dir = TagLib.File.Create(adPaths1[i1 - 1]);
            performers = dir.Tag.Performers;
            title = dir.Tag.Title;
            // All tags are stripped and saved first. Clean2 then reopens the file and writes back
            // only title, performers and a track number.
            dir.RemoveTags(TagTypes.AllTags);
            dir.Save();
            Clean2(title, performers, i1);
        }
    }
    public void Clean2(string _title, string[] _performers, int _i)
    {
        dir = TagLib.File.Create(adPaths1[_i - 1]);
        dir.Tag.Title = _title;
        // Track becomes the file's 1-based position in adPaths1, so track n matches card number n.
        dir.Tag.Track = (uint)(_i);
        dir.Tag.Performers = _performers;
        dir.Save();
    }


    public void GetFolderNames()
    {
        // Only folder names are kept. They are joined back onto currentDirectory when a source is
        // chosen.
        directories = Directory.GetDirectories(currentDirectory).Select(Path.GetFileName).ToList();

        if (directories != null)
        {
			foreach (GameObject game in Games)
            {
                // Only panels active at this moment get the options.
                if (game.activeSelf)
                {
					TMP_Dropdown source = game.GetComponentInChildren<TMP_Dropdown>();
                    if (source != null)
					{
						PopulateDropdown(source, directories);
					}

				}
            }

        }

    }

    public void PopulateDropdown(TMP_Dropdown dropdown, List<string> optionsArray)
    {
        List<string> newOptions = new List<string>();
        foreach (string s in optionsArray)
        {
            newOptions.Add(s);
        }
        // AddOptions appends after the dropdown's existing options, which is why the source
        // handlers subtract one from the chosen value.
        dropdown.AddOptions(newOptions);
    }

    public void NumberOfGames()
    {
        // An empty field leaves the current panels as they are. Text that is not a number makes
        // int.Parse throw.
        if(NumberOfGamesInput.text == "")
        {
            return;
        }
        NumOfGames = int.Parse(NumberOfGamesInput.text);
        if (NumOfGames > 10)
        {
            // Capped at the ten panels so Games[i] stays in range.
            NumOfGames = 10;
            NumberOfGamesInput.text = "10";
        }

		foreach (GameObject game in Games)
		{
			game.SetActive(false);
		}

		for (int i = 0; i < NumOfGames; i++)
		{
			Games[i].SetActive(true);
			// SetTextWithoutNotify numbers games 1, 2, 3… without firing the field's change
			// callbacks.
			Games[i].GetComponentsInChildren<TMP_InputField>()[0].SetTextWithoutNotify((i + 1).ToString());
		}
	}


	public void CardTopTexts(TMP_InputField field)
	{
		// With matching off, each panel keeps its own top text.
		if (!MatchCardTops.isOn)
			return;
		foreach (GameObject game in Games)
        {
            if (game.activeSelf)
                game.GetComponentsInChildren<TMP_InputField>()[1].text = field.text;
        }
            

	}
	public void CardBottomTexts(TMP_InputField field)
	{
		if (!MatchCardBottoms.isOn)
			return;
		foreach (GameObject game in Games)
		{
			if (game.activeSelf)
				game.GetComponentsInChildren<TMP_InputField>()[2].text = field.text;
		}


	}

	public void SubmitFrom()
    {
        // The range is checked only in StartPrintCards, not here.
        numb1 = int.Parse(CardRangeStart.text);
        numbChosen1 = true;
    }

    public void SubmitTo()
    {
        numb2 = int.Parse(CardRangeEnd.text);
        numbChosen2 = true;

        //Makes Create Button
        CreateButton.SetActive(true);
    }

    Coroutine _ClearError;

    void Error(string message)
    {
        // Stops any pending clear so the new message is shown for the full four seconds.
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
        // Realtime wait, so messages clear even when timeScale is 0.
        yield return new WaitForSecondsRealtime(4);
        errorText.text = "";

    }


    //Load Selected Scene
    public void SceneLoader(string _scene)
    {
        // Loads by name, so the scene must be in the build's scene list.
        SceneManager.LoadScene(_scene);
    }

    // tag data

    StreamReader strReader;
    /// <summary>
    /// Working fields shared between Clean1 and Clean2 while tags are rewritten.
    /// </summary>
    private TagLib.File dir;
    private string[] performers;
    private string title;
    /// <summary>
    /// The card numbers to print, filled by StartPrintCards and read by PrintCards.
    /// </summary>
    private List<int> CardNumbers;
}
