/*
 * A component whose Start, Update and ServerInit methods contain no statements.
 */
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class WifiDirectMain : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        
    }
    
    void ServerInit()
    {

    }
}
