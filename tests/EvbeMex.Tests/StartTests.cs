using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

public class StartTests
{
    [Fact]
    public void StartOpensTheMenuAndExitEndsWithTheSettingsSaved()
    {
        AppSettings settings = new AppSettings(AppDomain.CurrentDomain.BaseDirectory);
        if (File.Exists(settings.GetSettingsFilePath()))
            File.Delete(settings.GetSettingsFilePath());
        Timer timer = new Timer { Interval = 200 };
        string seen = null;
        timer.Tick += (sender, e) =>
        {
            timer.Stop();
            Form menu = Application.OpenForms[0];
            seen = menu.GetType().Name;
            Screens.Click(menu, 180, 540);
        };
        timer.Start();

        typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        Assert.Equal("PauseMenuScreen", seen);
        Assert.True(File.Exists(settings.GetSettingsFilePath()));
        Assert.Contains("-----", File.ReadAllText(settings.GetLogFolder() + "EvbeMex.log"));
    }
}
