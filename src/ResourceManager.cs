using System;
using UnityEngine;

public class ResourceManager
{
    private static ResourceManager g_Mgr;

    public ResourceManager()
    {

    }

    public static string STR_PATH_PLAYERHALF = "Icon/PlayerCard/half/";
    public static string STR_PATH_PLAYERHEAD = "Icon/PlayerCard/half/";
    public static string STR_PATH_BABYHALF = "Icon/BabyCard/half/";
    public static string STR_PATH_BABYHEAD = "Icon/BabyCard/head/";
    public static string STR_PATH_EQUIP = "Icon/EquipCard/";
    public static string STR_PATH_PROP = "Icon/Porp/";
    public static string STR_PATH_TEAM = "Icon/TeamCard/";
    public static string STR_PATH_SKILL = "Icon/Skill/";
    public static string STR_PATH_TASTICS = "Icon/Tactical/";
    public static string STR_PATH_PARTICLE = "Particle/Perfab/";
    public static string STR_PATH_FOOTBALL = "Icon/FootBallRoad/";

    // singleton pattern.
    public static ResourceManager GetSingel()
    {
        // Created lazily on the first call; Init does nothing.
        if (g_Mgr == null)
        {
            g_Mgr = new ResourceManager();
            g_Mgr.Init();
        }

        return g_Mgr;

    }

    private void Init()
    {

    }

    /// <summary>
    /// The path and name are joined directly, so strPath must end with "/". A missing asset, or one
    /// of another type, yields null.
    /// </summary>
    public static T LoadResources<T>(string strPath , string strName) where T : UnityEngine.Object
    {
        return UnityEngine.Resources.Load(strPath+strName,typeof(T)) as T;
    }

    public static string GetStreamingAssetsPathTitel()
    {
        string strPath = string.Empty;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            strPath = Application.streamingAssetsPath + "/";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            strPath = "file://" + Application.streamingAssetsPath +"/";
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            strPath = "file://" + Application.streamingAssetsPath + "/";
        }

        return strPath;
    }
}
