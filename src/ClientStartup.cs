/*
 * Shows "Player N" for the given number and saves N as the integer PlayerID pref, then hides the
 * tablet count and server startup panels.
 */
using TMPro;
using UnityEngine;

public class ClientStartup : MonoBehaviour
{
    public TMP_Text PlayerText;

    public GameObject TabletCount;
    public GameObject ServerStartupUI;

    public void SetPlayerText(string playerNumber)
    {
        PlayerText.text = "Player " + playerNumber;
        PlayerPrefs.SetInt("PlayerID", int.Parse(playerNumber));

        PlayerText.gameObject.SetActive(true);
        TabletCount.SetActive(false);
        ServerStartupUI.SetActive(false);
    }
}
