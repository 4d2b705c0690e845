using System.Collections;
using UnityEngine;
using Unity.Netcode;
using UnityEngine.SceneManagement;

/// <summary>
/// Sends this instance to the main scene once networking is available.
/// </summary>
public class Redirect : MonoBehaviour
{
    private void Start() {
        StartCoroutine(StartingUp());
    }

    private IEnumerator StartingUp() {
        // Polls each frame until the NetworkManager singleton exists, because IsServer is read
        // right after.
        yield return new WaitUntil(() => NetworkManager.Singleton != null);     
        
        // Wait until the network manager has initialized, to check if this is a host or not.

        if (NetworkManager.Singleton.IsServer) {
            // A host loads through Netcode so connected clients switch scenes with it.
            NetworkManager.Singleton.SceneManager.LoadScene("MainScene", LoadSceneMode.Single); // Use NetworkManager scene manager if AppTV is a host, to make it do this for all clients.
        }
        else {
            // Non-host instances load only locally.
            SceneManager.LoadScene("MainScene");
        }
    }
}
