/*
 * Checks the settings screen, opened from main-screen scroll button 11. The first test sets the
 * sliders' values directly and checks that AudioManager and PlayerPrefs both take the new values.
 * The second test logs out through the confirm box and logs in again on the same run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Settings: volume and switches, and logging out (jobs.md J33).</summary>
public class SettingTests
{
    /// <summary>
    /// Returns a live GameRun already on the settings screen. The caller owns it and must dispose
    /// it.
    /// </summary>
    private static GameRun AtSettings()
    {
        GameRun run = new GameRun(GameRun.Replies("login.txt", "enter.txt"));
        run.LogInToMain();
        run.Do("click ScorllItemButton(Clone)11/UpButton");
        Assert.True(run.RunUntil(() => GameRun.Shown("SettingPanel")), "the settings screen did not open");
        return run;
    }

    [Fact]
    public void MovingTheMusicSliderAndSwitchStoresTheSettings()
    {
        using (GameRun run = AtSettings())
        {
            // a drag sets the slider's value, as NGUI's slider does
            GameRun.Find("Progress BarMusic").GetComponent<UISlider>().sliderValue = 0.5f;
            // Setting the switch slider to 0 turns music off. The music volume slider is then
            // disabled, as checked below.
            GameRun.Find("Progress BarEnable1").GetComponent<UISlider>().sliderValue = 0f;
            Assert.Equal(0.5f, AudioManager.GetSingel().itfMusicVal);
            Assert.False(AudioManager.GetSingel().itfEnableMusic);
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVal"));
            // The default of 1 makes this check meaningful: reading 0 proves a value was actually
            // stored.
            Assert.Equal(0, PlayerPrefs.GetInt("MusicEnable", 1));
            Assert.False(GameRun.Find("Progress BarMusic").GetComponent<UISlider>().enabled);

            GameRun.Find("Progress BarEnable1").GetComponent<UISlider>().sliderValue = 1f;
            // Moving the switch back to 1 stores 1 straight away, with no frames run in between.
            Assert.Equal(1, PlayerPrefs.GetInt("MusicEnable"));
        }
    }

    [Fact]
    public void ExitingAndConfirmingReturnsToLoginAndANewLoginWorks()
    {
        using (GameRun run = AtSettings())
        {
            run.Do("click ExitGameButton");
            Assert.True(run.RunUntil(() => GameRun.Shown("ConfirmMessagePanel")));
            // The confirm box shows language string 637, and ButtonSubmit accepts it.
            Assert.Equal(DataManager.GetLanguage(637), GameRun.Label("ConfirmMessagePanel/LabelValidateInfo"));
            run.Do("click ButtonSubmit");
            // All three conditions are needed: the login screen must be back, and both the main
            // and settings screens must be gone.
            Assert.True(run.RunUntil(() => GameRun.Shown("LoginPanel") && !GameRun.Shown("MainPanel") && !GameRun.Shown("SettingPanel")), "the login screen did not come back");

            run.LogInToMain();
            // The second login reuses the same run and canned replies, so two login requests were
            // sent in all.
            Assert.Equal(2, run.Requests("/zqtx/user_login").Count);
        }
    }
}
