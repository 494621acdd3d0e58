/*
 * Draws a splash texture with OnGUI, stretched to the screen for EShowType.Fill and centered at
 * native size otherwise, and loads scene index 1 after WaitTime seconds.
 */
using UnityEngine;
using System.Collections;

public class WelcomePanel : MonoBehaviour
{
    public Texture SplashImage;
    public EShowType ShowType;
    public float WaitTime = 1f;

    void Awake()
    {
        StartCoroutine(EnterGame());   
    }
    IEnumerator EnterGame()
    {
        yield return new WaitForSeconds(WaitTime);
        Application.LoadLevel(1);
    }
    void OnGUI()
    {
        if (SplashImage != null)
        {
            if (ShowType == EShowType.Fill)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), SplashImage);
            }
            else
            {
                // Subtraction binds tighter than >>, so x is (1280 - 1024) >> 1 = 128.
                GUI.DrawTexture(new Rect(Screen.width - SplashImage.width >> 1,
                    Screen.height - SplashImage.height >> 1, SplashImage.width, SplashImage.height), SplashImage);
            }
        }
    }
}
