using System;
using System.Reflection;
using System.Windows.Forms;

// Windows Forms under Mono keeps one message loop: screens are driven one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives screens as a player would: clicks and keys go through the forms' own handlers.
/// </summary>
internal static class Screens
{
    public static CubeRenderer2 NewRenderer()
    {
        CubeRenderer2 renderer = new CubeRenderer2();
        renderer.SetSettings(new AppSettings(AppDomain.CurrentDomain.BaseDirectory));
        renderer.SetCube(new RubixCube.Cube());
        return renderer;
    }

    public static void Click(Control form, int x, int y)
    {
        Call(form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
        Call(form, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    public static void Key(Control form, Keys keys)
    {
        Call(form, "OnKeyDown", new KeyEventArgs(keys));
    }

    /// <summary>
    /// One frame, as the screen loop draws it.
    /// </summary>
    public static void Paint(Control form)
    {
        Call(form, "OnPaint", new PaintEventArgs(form.CreateGraphics(), form.ClientRectangle));
    }

    private static void Call(Control form, string name, EventArgs e)
    {
        try
        {
            typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(form, new object[] { e });
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    public static string State(RubixCube.Cube cube)
    {
        string state = string.Empty;
        for (int side = 0; side < 6; side++)
            for (int face = 0; face < 9; face++)
                state += cube.GetSide((RubixCube.Utils.SidePosition)side).GetFace((RubixCube.Utils.FacePosition)face).Colour;
        return state;
    }
}
