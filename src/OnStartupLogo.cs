/*
 * Shows a business logo at startup: the first JPG, JPEG or PNG file in the SyteTo/BusinessLogo
 * folder at the system drive root, or the default logo when there is none. Start runs LoadLogo
 * once, which hides the logo image and shows it again only after its texture, size and aspect
 * ratio are set.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class OnStartupLogo : MonoBehaviour
{
    /// <summary>
    /// Root of the system drive, e.g. "C:\", that the logo folder path is appended to.
    /// </summary>
    [NonSerialized] private readonly string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);
    public RawImage Screen2LogoImage;
    public GameObject DefaultLogo;
    Texture2D tex;
    private byte[] fileData1;

    private void Start() {
        LoadLogo();
    }

    private void LoadLogo() {
        string[] fileEntries = Directory.GetFiles(rootDrive + @"SyteTo/BusinessLogo/", "*.*")
                     .Where(file => file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("jpeg") || file.ToLower().EndsWith("png"))
                     .Select(Path.GetFullPath)
                     .ToArray();
        Screen2LogoImage.gameObject.SetActive(false);
        if (fileEntries.Length != 0 && File.Exists(fileEntries[0])) {
            fileData1 = File.ReadAllBytes(fileEntries[0]);
            // LoadImage replaces this 2x2 placeholder size with the decoded image's own width and
            // height.
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData1);
            float aspectRatio = 1.778f;

            if (Screen2LogoImage)
            {
                Screen2LogoImage.color = new Color32(255, 255, 225, 255);
                Screen2LogoImage.texture = tex;
                Screen2LogoImage.SizeToParent();
                float width = Screen2LogoImage.texture.width;
                float height = Screen2LogoImage.texture.height;
                // A 1920x1080 logo gives 1920 / 1080 ≈ 1.778, so the fitter keeps the logo's own
                // shape.
                aspectRatio = width / height;
                Screen2LogoImage.GetComponent<AspectRatioFitter>().aspectRatio = aspectRatio;
                Screen2LogoImage.gameObject.SetActive(true);
            }
        }
        else {
            //Set the DefaultLogo to be visible
            DefaultLogo.SetActive(true);    //Set the Default Logo to active 
        }
    }
}
