/// <summary>
/// This is the script for the questions maker.
/// The user can create questions and will save them
/// as .txt files for the quiz game
/// </summary>

using System;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Unity.Netcode;

/// <summary>
/// Form that saves one trivia question per submit as a text file under a folder named after the
/// game, on the system drive, where the trivia menu makes the game folders.
/// </summary>
public class QuestionMaker : MonoBehaviour
{
    public TMP_InputField GameName;         //Fields for Game Name, QuestionNumber, Category, Question, the 4 answers and the correct answer
    public TMP_InputField QuestionNumber;
    public TMP_InputField Category;
    public TMP_InputField Question;
    public TMP_InputField AnswerA;
    public TMP_InputField AnswerB;
    public TMP_InputField AnswerC;
    public TMP_InputField AnswerD;
    public TMP_InputField CorrectAnswer;
    private string GameNameText;            //These will hold the strings of the value that are in the input fields
    private string QuestionNumberText;
    private string CategoryText;
    private string QuestionText;
    private string AnswerAText;
    private string AnswerBText;
    private string AnswerCText;
    private string AnswerDText;
    private string CorrectAnswerText;

    /// <summary>
    /// Tab order follows this array, not the layout on screen.
    /// </summary>
    public GameObject[] Selectables;        //Array to hold the input field objects to cycle through

    private int selectedNumber;             //This will be the current selected number
    private List<string> AnswerOptions;     //A list of correct input options for the Correct Answer
    public TextMeshProUGUI errorText;       //The Error text that is displayed on the screen
    private string[] submission;            //StringArray for the format
    /// <summary>
    /// Root of the system drive, e.g. "C:\", as in the trivia menu, so game files land in the game
    /// folders it makes.
    /// </summary>
    private string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);

    void Start()
    {
        selectedNumber = 0;                         //Set the select number to zero by default
        AnswerOptions = new List<string> { "A", "B", "C", "D" };    //The list of answers - correct answer can only be A, B, C, or D
        // Start focus on the first field so typing can begin without a click.
        EventSystem.current.SetSelectedGameObject(Selectables[selectedNumber]);     //Set the focus to the current input field
    }

    void Update()
    {
        // Enter submits from any field, so the same validation as the Submit button applies.
        if (Input.GetKeyDown(KeyCode.Return))       //If Enter/Return is pressed, check to see if we can submit it
        {
            SubmitButton();                         //Go to the Submit Button process
        }

        if (EventSystem.current.currentSelectedGameObject != null && Input.GetKeyDown(KeyCode.Tab))    //This is here to determine if the Tab button was pressed and it moves the cursor to a different input field.
        {
            // A field clicked with the mouse is where Tab goes on from.
            int clicked = Array.IndexOf(Selectables, EventSystem.current.currentSelectedGameObject);
            if (clicked >= 0) selectedNumber = clicked;
            // If the element at the current index has no Selectable, Tab does nothing this frame.
            if (Selectables[selectedNumber].GetComponent<Selectable>() == null) return;                 //Hit the end of the line - return out of the method
            if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) && Input.GetKeyDown(KeyCode.Tab))     //If left or right shift is selected and Tab key is pressed.
            {
                selectedNumber--;                   //Go to the input field BEFORE the current one
                // Wraps backwards, e.g. with 9 fields Shift+Tab from index 0 goes to 8.
                if (selectedNumber < 0) selectedNumber = Selectables.Length - 1;    //If the input field had hit 0, set it to the max number of input fields defined 
            } 
            else if (Input.GetKeyDown(KeyCode.Tab)) //If just the Tab key is pressed
            {
                selectedNumber++;                   //Go to the NEXT input field
                if (selectedNumber > Selectables.Length - 1) selectedNumber = 0;    //If the number hits the limit, then loop back to zero to set it to the first input field
            }
            EventSystem.current.SetSelectedGameObject(Selectables[selectedNumber]); //Set the cursor to the next sellected game object.
        }
    }

    /// <summary>
    /// Nothing is written unless every field is non-empty and the correct answer is one of A, B, C
    /// or D.
    /// </summary>
    public void SubmitButton() //If the Submit Button is pressed (or Enter/Return is pressed)
    {
        //First, let's check the values and ensure that they're not empty.
        if (GameName.text != "" && QuestionNumber.text != "" && Category.text != "" && Question.text != "" && AnswerA.text != "" && AnswerB.text != "" && AnswerC.text != "" && AnswerD.text != "" && CorrectAnswer.text != "")
        {
            //Set some string variables
            GameNameText = GameName.text;
            QuestionNumberText = QuestionNumber.text;
            CategoryText = Category.text;
            QuestionText = Question.text;
            AnswerAText = AnswerA.text;
            AnswerBText = AnswerB.text;
            AnswerCText = AnswerC.text;
            AnswerDText = AnswerD.text;
            // The match is exact and case-sensitive, so "a" or " A" is rejected.
            if (AnswerOptions.Contains(CorrectAnswer.text)) {   //If the text input for the Correct Answer is A, B, C, or D
                CorrectAnswerText = CorrectAnswer.text;         //Set it 
            }
            else {      //If it is incorrect
                Error("Error - Incorrect format at Correct Answer.");   //Give the Error and Return
                return;
            }
            SubmitQuestion();   //If it all works, run the SubmitQuestion method to continue with creating a file for the question.
        }
        else
        {               //If not, Throw an error and Return.
            Error("Error - Fill in all data.");
            return;
        }
    }

    private void SubmitQuestion() //Question submission
    {
        StringBuilder content = new StringBuilder();                          //StringBuilder for the content that will go into the .txt files
        // The line holds seven fields in this fixed order. Game name and question number are not
        // stored here because they form the path.
        submission = new string[] { CategoryText, QuestionText, AnswerAText, AnswerBText, AnswerCText, AnswerDText, CorrectAnswerText }; //Array of the strings
        if (string.Concat(submission).Contains("|"))    //A pipe in the text would split the line into more fields
        {
            Error("Error - Text cannot contain |");
            return;
        }
        // Content already ends with a line break; WriteLine below adds one more.
        content.AppendLine(string.Join("|", submission));                      //Append the submission in a pipe-deliminated format.
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(rootDrive + "SyteTo/Trivia/GameFiles/" + GameNameText); //Create a directory in the DocsRoot
        // The question number becomes the file name, so submitting the same number again
        // overwrites that question.
        StreamWriter writer = File.CreateText(rootDrive + "SyteTo/Trivia/GameFiles/" + GameNameText + "/" + QuestionNumberText + ".txt");    //Create the file
        writer.WriteLine(content);  //Write in the content
        writer.Close();             //Close the writer
    }

    private void Error(string message)  //Set the error text to pop up and wait for a couple of seconds before bringing this back down.
    {
        errorText.text = message;
        // Each call starts its own timer, and each timer clears whatever text is showing when it
        // ends.
        StartCoroutine(ClearError());       //Start the coroutine that sets the error back to blank once completed.
    }

    private IEnumerator ClearError()    //Coroutine to set the error back to blank.
    {
        // Realtime wait, so the message still clears if Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(3);     //Wait for 3 seconds.
        errorText.text = "";                            //Set the error back to blank and continue on.
    }

    public void UnloadThisScene(Button pressed)
    {     //Unloading the current scene when Back Button is pressed
        Scene scene = pressed.gameObject.scene;
        // Unloads the scene that holds the pressed button through Netcode's scene manager.
        NetworkManager.Singleton.SceneManager.UnloadScene(scene);
    }
}
