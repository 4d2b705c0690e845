/*
 * Looks up bingo cards in a CSV file where each line is one card and the first field is its label.
 * Start binds SubmitInput to the input field's end-edit event. SubmitInput stores the typed
 * number, and CheckCard later uses it, so CheckCard expects a submit to have run first. Both
 * readers log fields 0 to 24 of a line; field 0 is the label itself.
 */
using System.IO;
using System.Linq;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardChecker : MonoBehaviour
{

    [SerializeField] public InputField InputCardNumber;
    float CardNumber;
    [SerializeField] public GameObject CheckItButton;
    


    void Awake()
    {
        // Clears any text left in the field so that no old number is submitted on the first edit.
        InputCardNumber.text = null;
    }
    void Start()
    {
        InputCardNumber.onEndEdit.AddListener(SubmitInput);
    }

    /// <summary>
    /// Logs every line of the card file in order and stops when ReadLine returns null at end of
    /// file.
    /// </summary>
    public void GetCardFromFile()
    {
        using StreamReader strReader = new StreamReader(@"C:\MusicBingo\SystemFiles\Cards\CardSaver.csv");
        bool endOfFile = false;
        while (!endOfFile)
        {
            string data_String = strReader.ReadLine();
            if (data_String == null)
            {
                endOfFile = true;
                break;
            }
            var data_values = data_String.Split(',');
            for(int i =0; i<25; i++)
            {
                Debug.Log("Value: " + i + " " + data_values[i]);
            } 
        }
    }

    public void SubmitInput(string arg0)
    {
        // Text that is not a number is ignored; only values up to 999 show the check button.
        if(!float.TryParse(InputCardNumber.text, out float number)) { return; }
        CardNumber = number;
        if(CardNumber > 999) { return; }
        CheckItButton.SetActive(true); 
    }

    public void CheckCard()
    {
        using StreamReader strReader = new StreamReader(@"C:\MusicBingo\SystemFiles\Cards\CardSaver.csv");
        bool endOfFile = false;
        // The line's first field must be the card label, so "Card 1" does not match card 10.
        string cardMatch = "Card " + CardNumber.ToString();

        while (!endOfFile)
        {
            string data_String = strReader.ReadLine();
            if (data_String == null)
            {
                endOfFile = true;
                break;
            }

            // Only the first matching line is logged, because setting endOfFile ends the scan
            // right after it.
            if (data_String.Split(',')[0] == cardMatch)
            {
                var data_values = data_String.Split(',');
                for (int i = 0; i < 25; i++)
                {
                    Debug.Log("Value: " + i + " " + data_values[i]);
                }
                endOfFile = true;
            }
            
        }
    }
}
