/*
 * Startup for the trivia menu: ensures the Trivia folder tree exists under the system drive's
 * root, then shows a business logo from disk or, failing that, a default logo; Open switches
 * scenes by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TriviaNav : MonoBehaviour
{
    public GameObject Logo;
    private string logoDirectory;
    public RawImage logoImage;
    public GameObject DefaultLogo;
    Texture2D tex2;
    private byte[] fileData1;
    private byte[] fileData2;

    /// <summary>
    /// Root of the system directory path, so every folder below lives on the drive holding the
    /// operating system.
    /// </summary>
    private string rootDrive = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory);

    void Start()
    {
        string path = rootDrive + "SyteTo/Trivia";
        string path2 = rootDrive + "SyteTo/Trivia/GameFiles";
        string path3 = rootDrive + "SyteTo/Trivia/AudioGameFiles";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        if (!Directory.Exists(path2))
        {
            Directory.CreateDirectory(path2);
        }
        if (!Directory.Exists(path3))
        {
            Directory.CreateDirectory(path3);
        }

        LoadLogo();
    }
    void LoadLogo()
    {
        logoDirectory = rootDrive + "SyteTo/BusinessLogo/";
        // A missing folder yields an empty list; otherwise files whose lower-cased names end in
        // jpg, jpeg or png are kept as full paths, and the first one returned is used.
        var imagesList = !Directory.Exists(logoDirectory)
            ? new string[0]
            : (from file in Directory.GetFiles(logoDirectory, "*.*")
                .Where(file => file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("png"))
            select Path.GetFullPath(file)).ToArray();
        if (imagesList.Length != 0 && File.Exists(imagesList[0]))
        {
            fileData2 = File.ReadAllBytes(imagesList[0]);
            // LoadImage resizes the texture to the decoded image, so the initial 2×2 size does not
            // last.
            tex2 = new Texture2D(2, 2);
            tex2.LoadImage(fileData2);
            if (logoImage)
            {
                logoImage.color = new Color32(255, 255, 225, 255);
                logoImage.texture = tex2;
                logoImage.SizeToParent();
                logoImage.gameObject.SetActive(true);
            }
        }
        else
        {
            DefaultLogo.SetActive(true);
        }
        // The Logo container is activated whichever logo was chosen.
        Logo.SetActive(true);
    }

    public void Open(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
