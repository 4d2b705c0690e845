/*
 * Loads named scenes additively and unloads the scene that holds a pressed button, both through
 * the Netcode scene manager cached from NetworkManager.Singleton in Start.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CustomSceneManager : MonoBehaviour
{
    NetworkManager netManager;

    private void Start()
    {
        netManager = NetworkManager.Singleton;
    }

    public void LoadThisScene(string SceneName)
    {
        netManager.SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
    }

    public void UnloadThisScene(Button pressed)
    {
        Scene sceneToUnload = pressed.gameObject.scene;
        netManager.SceneManager.UnloadScene(sceneToUnload);
    }
}
