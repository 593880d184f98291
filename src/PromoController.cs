using System.IO;
using UnityEngine;

/// <summary>
/// Promo files are the images of this extension in the promo folder of the player's data.
/// </summary>
public class PromoController
{
    public const string Extension = ".png";

    public static string FullPath
    {
        get { return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "promo")).FullName; }
    }
}
