/*
 * Saves a screenshot at twice the screen size into a ScreenShots folder beside the data folder,
 * inside a subfolder named by that size.
 */
using UnityEngine;
using System;
using RalroRo.Settings.Component;

public class ScreenCaptureManager : RalroRoSingleton<ScreenCaptureManager>
{
    public static void TakeScreenShot()
    {
        // At a 1024×768 screen this gives "2048x1536", matching the size produced by the supersize
        // factor of 2.
        string sizeFolderName = (Screen.width * 2) + "x" + (Screen.height * 2);

        string localPath = new System.IO.DirectoryInfo(Application.dataPath).Parent.ToString();

        // CreateDirectory does nothing if the folder already exists, so the screenshot can be
        // repeated.
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(localPath, "ScreenShots"));

        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.Combine(localPath, "ScreenShots"), sizeFolderName));

        Application.CaptureScreenshot(System.IO.Path.Combine(System.IO.Path.Combine("ScreenShots", sizeFolderName), ComponentSettings.Instance.Target.SharedBundleIdentifier + DateTime.Now.ToString("yyyy-MMM-dd-HH-mm-ss") + ".png"),2);
    }
}
