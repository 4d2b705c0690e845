/*
 * Stores an integer game state through SetGameState. ButtonABCD switches on that state with cases
 * 0 to 3, and any other value skips the switch.
 */
using UnityEngine;

public class ButtonRelay : MonoBehaviour
{
    int GameState;

    public void SetGameState(int gameState)
    {
        GameState = gameState;
    }

    public void ButtonABCD(string button)
    {
        switch(GameState)
        {
            case 0:
            {
                break;
            }
            case 1:
            {
                break;
            }
            case 2:
            {
                break;
            }
            case 3:
            {
                break;
            }
        }
    }
}
