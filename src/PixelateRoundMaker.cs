using System.IO;
using TMPro;
using System.Collections;
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using SFB;
using Unity.Netcode;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;


/// <summary>
/// Form for picture rounds: each submit copies one image and writes one answer file beside it, both
/// named after the question number.
/// </summary>
public class PixelateRoundMaker : MonoBehaviour
{
    //Set the DocsRoot on Startup: the system drive, where the picture-round menu makes the game folders
    private string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);
    public TMP_InputField GameName;         //Tab for the game name of the pixelate round
    public TMP_InputField QuestionNumber;   //Tab for the question that is displayed
    public TMP_InputField Category;         //Tab to enter the category of the question/image
    public TMP_InputField AnswerA;          //Answer Option A
    public TMP_InputField AnswerB;          //Answer Option B
    public TMP_InputField AnswerC;          //Answer Option C
    public TMP_InputField AnswerD;          //Answer Option D
    public TMP_InputField CorrectAnswer;    //Tab to enter the correct answer
    public Button SubmitBtn;                //Button to Submit the round (File)
    private string GameNameText;            //Text from the GameName
    private string QuestionNumberText;      //Text from the Question Number
    /// <summary>
    /// "" means no image picked, "error" means the last pick gave no readable file, and anything
    /// else is the chosen path.
    /// </summary>
    string imgLocation;                     //The image location - initialized to nothing
    string imgExtension;                    //Extension of the image
    private string CategoryText;            //Text for the category field
    private string AnswerAText;             //Text for the Answer A
    private string AnswerBText;             //Text for the Answer B
    private string AnswerCText;             //Text for the Answer C
    private string AnswerDText;             //Text for the Answer D
    private string CorrectAnswerText;       //Text for the Correct Answer
    public GameObject[] Selectables;        //input fields to select when pressing Tab button
    private int selectedNumber;             //The current number of the selected input field / GameObject
    private List<string> AnswerOptions;     //List of the correct Answer Options
    public TextMeshProUGUI errorText;       //The error text to be accessed and changed when needed
    private string[] submission;            //The Array of strings that will be submitted to the textfile

    void Start()
    {
        //Initialize the imgLocation to be blank, set the current selectedNumber to zero in the input fields.
        imgLocation = "";
        selectedNumber = 0;
        AnswerOptions = new List<string> { "A", "B", "C", "D" };    //List of Correct Answer Options for the Answer section
        EventSystem.current.SetSelectedGameObject(Selectables[selectedNumber]);     //Set the cursor to the first input field - The game name
    }

    void Update()
    {
        // On Enter the field check runs before the image check, so blank fields are reported
        // first. The Submit button checks the image first.
        if (Input.GetKeyDown(KeyCode.Return)) { //If the return/enter key is pressed
            //Before it even continues with the process, check if all the fields are filled in.
            if (GameName.text != "" && QuestionNumber.text != "" && Category.text != "" && AnswerA.text != "" && AnswerB.text != "" && AnswerC.text != "" && AnswerD.text != "" && CorrectAnswer.text != "")
            {
                SubmitButton();                         //Go to the Submit Button process
            } else                                      //If something is blank,
            {           //Throw an error and Return.
                Error("Error - Fill in all data.");
                return;
            }
        }
        if (EventSystem.current.currentSelectedGameObject != null && Input.GetKeyDown(KeyCode.Tab)) //If the current selected game object (input field) isn't null and the Tab key is pressed
        {
            int clicked = Array.IndexOf(Selectables, EventSystem.current.currentSelectedGameObject);    //A field clicked with the mouse is where Tab goes on from
            if (clicked >= 0) selectedNumber = clicked;
            if (Selectables[selectedNumber].GetComponent<Selectable>() == null) return; //Get the selectable input field or do nothing
            if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) && Input.GetKeyDown(KeyCode.Tab)) //If the left or right shift key is pressed and the Tab key is pressed
            {
                selectedNumber--;                       //go to the previous input field
                if (selectedNumber < 0) selectedNumber = Selectables.Length - 1;    //If it is at zero, then go to the end.
            }
            else if (Input.GetKeyDown(KeyCode.Tab))     //If just the tab key is pressed
            {
                selectedNumber++;                       //Select the next input field
                if (selectedNumber > Selectables.Length - 1) selectedNumber = 0;    //If it is at the end, go back to zero to loop.
            }
            EventSystem.current.SetSelectedGameObject(Selectables[selectedNumber]); //Set the event to the new input field
        }
    }

    public void OnImageSelect()  //Upon Clicking the Browse Button
    {
        // "All Files" lets any file be picked. Only the file's existence is checked, not its type.
        var extensions = new[] {
            new ExtensionFilter("Image Files", "png", "jpg", "jpeg", "bmp", "gif"),     //Extensions that it will identify
            new ExtensionFilter("All Files", "*"),
        };

        // Multiselect is off, so at most one path comes back.
        LoadImg1(StandaloneFileBrowser.OpenFilePanel("Open File", "", extensions, false));
    }

    private void LoadImg1(string[] filePath)    //Loading the selected image.
    {
        // An empty result, as when the panel is closed without a pick, sets "error", so a cancel
        // after a good pick drops that image.
        if (filePath.Length != 0 && File.Exists(filePath[0]))   //If array is greater than 0 and the file can be read
        {
            imgLocation = filePath[0];              //Set the imgLocation to the path of the selected/read file.
            // Kept with its dot, e.g. ".png", and used for the copied file's name.
            imgExtension = Path.GetExtension(imgLocation);      //Get the Image Extension
        }
        else                                        //If the file can't be read
        {
            imgLocation = "error";                  //Set the imgLocation to "error"
        }
    }

    public void SubmitButton() //If the Submit Button is pressed (or Enter/Return is pressed)
    {
        // Checked before the fields, so a form with no image picked reports the missing image
        // first.
        if (imgLocation == "")      //Check to see if there is an image present
        {
            Error("Error - Please Select an Image");    //If not, Throw an error and Return.
            return;
        }

        if (GameName.text != "" && QuestionNumber.text != "" && Category.text != "" && AnswerA.text != "" && AnswerB.text != "" && AnswerC.text != "" && AnswerD.text != "" && CorrectAnswer.text != "")
        {   //Check to see if any of the fields are blank.
            
            //If they're all filled in, continue with the next process.
            GameNameText = GameName.text;   //Set the GameName to its text value
            QuestionNumberText = QuestionNumber.text;   //Set the QuestionNumberText to its text value
            CategoryText = Category.text;   //Set the CategoryText to its text value
            AnswerAText = AnswerA.text;     //Set the AnswerAText to its text value
            AnswerBText = AnswerB.text;     //Set the AnswerBText to its text value
            AnswerCText = AnswerC.text;     //Set the AnswerCText to its text value
            AnswerDText = AnswerD.text;     //Set the AnswerDText to its text value
            if (imgLocation != "error") {   //Check if the imgLocation variable is not at "error"
                // Exact, case-sensitive match, so "a" is rejected.
                if (AnswerOptions.Contains(CorrectAnswer.text)) {   //If the text input for the Correct Answer is A, B, C, or D
                    CorrectAnswerText = CorrectAnswer.text;         //Set it 
                }
                else {      //If it is incorrect
                    Error("Error - Incorrect format at Correct Answer.");   //Give the Error and Return
                    return;
                }
            } else {        //if it the image is incorrect
                Error("Error - Unable to load image.");     //Give the Error and Return
                return;
            }
            SubmitQuestion();   //If it all works, run the SubmitQuestion method to continue with the process of submitting the image.
        } else                                      //If not, Throw an error and Return.
        {
            Error("Error - Fill in all data.");
            return;
        }
    }

    private void SubmitQuestion() //Question submission
    {
        StringBuilder content = new StringBuilder();    //StringBuilder to be the stringed content in the .txt file
        // Six fields with no question text; the image stands in for the question.
        submission = new string[] { CategoryText, AnswerAText, AnswerBText, AnswerCText, AnswerDText, CorrectAnswerText };  //String array of the content
        if (string.Concat(submission).Contains("|")) {    //A pipe in the text would split the line into more fields
            Error("Error - Text cannot contain |");
            return;
        }
        content.AppendLine(string.Join("|", submission));       //Combine the content in a pipe-deliminated manner - easier for reading.
        Directory.CreateDirectory(rootDrive + "SyteTo/Pixelate/GameFiles/" + GameNameText);  //Create a directory in the DocsRoot
        // Saved as question number plus extension, e.g. "3" + ".png" gives "3.png" beside "3.txt".
        // Overwrite is on, so reusing a number replaces the image.
        File.Copy(imgLocation, rootDrive + "SyteTo/Pixelate/GameFiles/" + GameNameText + "/" + QuestionNumberText + imgExtension, true);      //Copy the selected image to the Pixelate game file folder.
        // File.CreateText overwrites an existing file of the same name.
        StreamWriter writer = File.CreateText(rootDrive + "SyteTo/Pixelate/GameFiles/" + GameNameText + "/" + QuestionNumberText + ".txt");   //Write in the content
        writer.WriteLine(content);      //Write the line in the stringbuilder
        writer.Close();                 //Close the write
        // Only runs after both files are written.
        ResetForm();                    //Reset the form.
    }

    /// <summary>
    /// Game name is kept so the next rounds go into the same folder. Clearing imgLocation forces a
    /// new image pick.
    /// </summary>
    private void ResetForm() { //Clearing the form for next input.
        QuestionNumber.text = "";       //Clearing the Question
        Category.text = "";             //Clearing the category
        AnswerA.text = "";              //Clearing Answer A
        AnswerB.text = "";              //Clearing Answer B
        AnswerC.text = "";              //Clearing Answer C
        AnswerD.text = "";              //Clearing Answer D
        CorrectAnswer.text = "";        //Clearing the Correct Answer
        imgLocation = "";               //Clearing the image location
        // Hides only the button; the Enter key in Update still calls SubmitButton.
        SubmitBtn.gameObject.SetActive(false);  //Hiding the Submit button after one picture has been submitted
    }

    private void Error(string message)  //Setting the error message to display and coroutine the hiding of it after 3 seconds.
    {
        errorText.text = message;       //Error Text upon request.
        StartCoroutine(ClearError());   //The coroutine to clear the error text
    }

    private IEnumerator ClearError() //Method to clear the error text
    {
        // Realtime wait, so the message still clears if Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(3); //Wait for 3 seconds
        errorText.text = "";            //Clear the error text away
    }

    public void UnloadThisScene(Button pressed)
    {     //Unloading the current scene when Back Button is pressed
        Scene scene = pressed.gameObject.scene;
        // Unloads the scene that holds the pressed button through Netcode's scene manager.
        NetworkManager.Singleton.SceneManager.UnloadScene(scene);
    }
}
