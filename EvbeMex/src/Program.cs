using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Logger;
using RubixCube.Utils;

/// <summary>
/// The start: loads the settings, opens the log and shows one screen after another until a screen
/// leaves no screen to open next.
/// </summary>
internal static class Program
{
    private const string LogFileName = "EvbeMex.log";

    [STAThread]
    private static void Main()
    {
        AppSettings settings = new AppSettings(Application.StartupPath);
        if (File.Exists(settings.GetSettingsFilePath()))
        {
            settings.LoadSettings();
        }
        else
        {
            settings.SaveSettings();
        }
        EvbeMexLog.NewSession(settings.GetLogFolder(), LogFileName);
        // An exception thrown in a screen's handler is logged and the screen goes on.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        Application.ThreadException += (sender, e) => EvbeMexLog.LogError(e.Exception.ToString(), settings.GetLogFolder(), LogFileName);

        CubeRenderer2 renderer = new CubeRenderer2();
        renderer.SetSettings(settings);
        renderer.SetCube(new RubixCube.Cube());
        RunScreens(renderer, typeof(PauseMenuScreen));
        settings.SaveSettings();
    }

    internal static void RunScreens(CubeRenderer2 renderer, Type screen)
    {
        AppSettings settings = renderer.GetSettings();
        while (screen != null)
        {
            // The menu turns its cube for show; the game's cube is given back unless the menu chose a new
            // cube, and the game's move count unless Play set it to 0 for a new game.
            RubixCube.Cube gameCube = renderer.GetCube();
            int moves = settings.GetCounter();
            RubixCube.Cube shownCube = screen == typeof(PauseMenuScreen) ? CopyCube(gameCube) : gameCube;
            renderer.SetCube(shownCube);
            try
            {
                // Play sets the animating flag for a new cube; free play scrambles a cube that is not shuffled yet.
                object[] args = screen == typeof(SolverForm) ? new object[] { renderer, !renderer.GetAnimating() } : new object[] { renderer };
                using (Form form = (Form)Activator.CreateInstance(screen, args))
                {
                    form.Show();
                    while (!form.IsDisposed && form.Visible)
                    {
                        form.Invalidate();
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                }
                screen = settings.GetNextForm();
            }
            catch (Exception e)
            {
                EvbeMexLog.LogError((e.InnerException ?? e).ToString(), settings.GetLogFolder(), LogFileName);
                screen = screen == typeof(PauseMenuScreen) ? null : typeof(PauseMenuScreen);
            }
            if (renderer.GetCube() == shownCube)
            {
                renderer.SetRotatingSide(null);
                renderer.SetCube(gameCube);
            }
            if (shownCube != gameCube && settings.GetCounter() != 0)
            {
                settings.SetCounter(moves);
            }
        }
    }

    private static RubixCube.Cube CopyCube(RubixCube.Cube cube)
    {
        RubixCube.Cube copy = new RubixCube.Cube();
        for (int side = 0; side < 6; side++)
        {
            for (int face = 0; face < 9; face++)
            {
                copy.GetSide((SidePosition)side).SetFace((FacePosition)face, new RubixCube.Face(cube.GetSide((SidePosition)side).GetFace((FacePosition)face).Colour, (FacePosition)face));
            }
        }
        copy.IsCubeBroken = cube.IsCubeBroken;
        return copy;
    }
}
