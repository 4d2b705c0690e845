/*
 * Keyboard navigation for a UI panel: Return activates the focused button or a fallback button,
 * and Tab or Shift+Tab move focus forward or back through Selectables, wrapping at each end. Its
 * only state is the index selectedNumber, reset to 0 on enable and changed only by Tab handling,
 * so stepping continues from the last entry this script chose rather than from a clicked control.
 * Entries tagged Button, Input or Dropdown are skipped while not interactable; entries with other
 * tags are always accepted.
 */
#region

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#endregion

public class SelectablesControl : MonoBehaviour
{
    public GameObject[] Selectables;
    private int selectedNumber;
    public Button EnterKeyButton;
    bool set;

    private void OnEnable()
    {
        // The array must be non-empty, since its first entry is selected on every enable.
        selectedNumber = 0;
        EventSystem.current.SetSelectedGameObject(Selectables[selectedNumber]);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // With nothing selected (after a click on empty space), Return presses EnterKeyButton.
            if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.CompareTag("Button"))
            {
                // Only objects tagged Button are clicked directly; a focused input field or
                // dropdown falls through to EnterKeyButton.
                EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
            }
            else if(EnterKeyButton.IsInteractable())
            {
                EnterKeyButton.onClick.Invoke();
            }
        }

        if (EventSystem.current.currentSelectedGameObject == null || !Input.GetKeyDown(KeyCode.Tab))
        {
            return;
        }
         
        // All Tab handling stops while the entry at the remembered index has no Selectable
        // component.
        if (Selectables[selectedNumber].GetComponent<Selectable>() == null)
        {
            return;
        }
        
        if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) &&
            Input.GetKeyDown(KeyCode.Tab))
        {

            set = false;
            // i counts wraps, ending the search after two. With three entries, none acceptable,
            // starting at 0: it visits 2 (first wrap), 1, 0, 2 (second wrap), and index 2 is
            // selected anyway.
            for (var i = 0; !set && i < 2;)
            {
                selectedNumber--;
                if (selectedNumber < 0)
                {
                    selectedNumber = Selectables.Length - 1;
                    i++;
                }

                if (!Selectables[selectedNumber].CompareTag("Button") && !Selectables[selectedNumber].CompareTag("Input") && !Selectables[selectedNumber].CompareTag("Dropdown"))
                {
                    set = true;
                }
                else if (Selectables[selectedNumber].CompareTag("Button") &&
                         Selectables[selectedNumber].GetComponent<Button>().IsInteractable())
                {
                    set = true;
                }
                else if (Selectables[selectedNumber].CompareTag("Input") &&
                         Selectables[selectedNumber].GetComponent<TMPro.TMP_InputField>().IsInteractable())
                {
                    set = true;
                }
                else if (Selectables[selectedNumber].CompareTag("Dropdown") &&
                         Selectables[selectedNumber].GetComponent<TMPro.TMP_Dropdown>().IsInteractable())
                {
                    set = true;
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Tab))
        {
                set = false;
            for (var i = 0; !set && i < 2;)
            {
                // Forward mirror of the loop above: from the last index the step wraps to 0 and
                // counts one wrap.
                selectedNumber++;
                if (selectedNumber > Selectables.Length - 1)
                {
                    selectedNumber = 0;
                    i++;
                }

                if (!Selectables[selectedNumber].CompareTag("Button") && !Selectables[selectedNumber].CompareTag("Input") && !Selectables[selectedNumber].CompareTag("Dropdown"))
                    {
                        set = true;
                    }
                else if (Selectables[selectedNumber].CompareTag("Button") &&
                         Selectables[selectedNumber].GetComponent<Button>().IsInteractable())
                {
                    set = true;
                }
                else if (Selectables[selectedNumber].CompareTag("Input") &&
                         Selectables[selectedNumber].GetComponent<TMPro.TMP_InputField>().IsInteractable())
                {
                    set = true;
                }
                else if (Selectables[selectedNumber].CompareTag("Dropdown") &&
                         Selectables[selectedNumber].GetComponent<TMPro.TMP_Dropdown>().IsInteractable())
                {
                    set = true;
                }
            }
        }
        // Also runs when neither loop found an acceptable entry.
        EventSystem.current.SetSelectedGameObject(Selectables[selectedNumber]);
    }
}
