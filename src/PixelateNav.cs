using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Menu screen for the picture rounds; makes sure the game-file folders exist and shows the venue
/// logo.
/// </summary>
public class PixelateNav : MonoBehaviour
{
    public GameObject Logo;             //This is the company logo
    private string logoDirectory;       //This is the logo directory.
    public RawImage logoImage;          //Logo Image
    public GameObject DefaultLogo;      //Default Logo
    /// <summary>
    /// Applies to rootDrive below: it is read from the system drive at runtime and never
    /// serialized.
    /// </summary>
    [NonSerialized] //The root drive is not serialized by Unity.

    private string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);
    Texture2D tex2;
    private byte[] fileData2;

    void Start()
    {
        //Settings root drive directory.
        string PixelateDir = rootDrive + "SyteTo/Pixelate";
        string PixelateGameFilesDir = rootDrive + "SyteTo/Pixelate/GameFiles";

        //If the directory doesn't exist, then create it.
        if (!Directory.Exists(PixelateDir)) {
            // CreateDirectory also makes any missing parents, so the second call alone would
            // create both folders.
            Directory.CreateDirectory(PixelateDir);
        }
        if (!Directory.Exists(PixelateGameFilesDir)) {
            Directory.CreateDirectory(PixelateGameFilesDir);
        }

        //Load the Logo
        LoadLogo();
    }

    private void LoadLogo() {
        logoDirectory = rootDrive + "SyteTo/BusinessLogo/";
        // The BusinessLogo folder must exist, because GetFiles throws otherwise. Only the first
        // match is used.
        string[] fileEntries = Directory.GetFiles(logoDirectory, "*.*")
                                    .Where(file => file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("png"))
                                    .Select(Path.GetFullPath)
                                    .ToArray();

        if (fileEntries.Length != 0 && File.Exists(fileEntries[0])) {
            fileData2 = File.ReadAllBytes(fileEntries[0]);
            tex2 = new Texture2D(2, 2);
            tex2.LoadImage(fileData2);

            if (logoImage) {
                logoImage.color = new Color32(255, 255, 225, 255);
                logoImage.texture = tex2;
                logoImage.SizeToParent();
                // Unlike the splash screen, no aspect ratio is set here; sizing relies on
                // SizeToParent alone.
                logoImage.gameObject.SetActive(true);
            }
        }
        else {
            //Set the DefaultLogo
            DefaultLogo.SetActive(true);
        }
        // The logo container is shown in both branches.
        Logo.SetActive(true);
    }
    public void Open(string scene) {    //Open the scene
        // Plain local scene load in single mode; it replaces the current scene and is not sent to
        // networked clients.
        SceneManager.LoadScene(scene);
    }
}
