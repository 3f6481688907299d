/*
 * Tests the form by driving its UI as a user would. Each test gets a fresh, shown form. Left
 * clicks on the picture are simulated through reflection, and buttons are pressed by name. The
 * picture's on-screen pixels are then copied to check colors, and the "error" control's text is
 * read. The sequences used are clicks, then "obrys", then "kresli".
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zadanie12032008_pokus2;

public class Form1Tests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance per test, so every test starts with its own form, which
    /// Dispose later releases.
    /// </summary>
    Form1 form = new Form1();
    Control picture;

    public Form1Tests()
    {
        form.Show();
        // Lets the form lay out and paint before controls are looked up or screenshots taken.
        Application.DoEvents();
        picture = form.Controls["pictureBox1"];
    }

    public void Dispose() { form.Dispose(); }

    void Press(string button) { ((Button)form.Controls[button]).PerformClick(); }

    /// <summary>
    /// Arguments are x,y pairs, so (50,50,150,50) sends two mouse downs; an odd count throws when
    /// xy[i + 1] runs past the end.
    /// </summary>
    void Click(params int[] xy)
    {
        // OnMouseDown is protected, so calling it by reflection raises MouseDown without moving
        // the real cursor.
        MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int i = 0; i < xy.Length; i += 2)
            onMouseDown.Invoke(picture, new object[] { new MouseEventArgs(MouseButtons.Left, 1, xy[i], xy[i + 1], 0) });
    }

    Bitmap Shot()
    {
        Application.DoEvents();
        // CopyFromScreen reads the screen, so the form must be visible and uncovered; screen
        // mapping keeps bitmap pixels aligned with click coordinates.
        Rectangle r = picture.RectangleToScreen(picture.ClientRectangle);
        Bitmap b = new Bitmap(r.Width, r.Height);
        using (Graphics g = Graphics.FromImage(b))
            g.CopyFromScreen(r.Location, Point.Empty, r.Size);
        return b;
    }

    static void AssertColor(Color expected, Bitmap b, int x, int y) { Assert.Equal(expected.ToArgb(), b.GetPixel(x, y).ToArgb()); }

    [Fact]
    public void EntryPointRunsTheFormAndKoniecEndsItWithZero()
    {
        // The entry point creates its own form. The self-removing Idle handler presses "koniec"
        // once the loop runs, letting Invoke return the exit code.
        form.Dispose();
        EventHandler idle = null;
        idle = (s, e) => { Application.Idle -= idle; ((Button)Application.OpenForms[0].Controls["koniec"]).PerformClick(); };
        Application.Idle += idle;
        Assert.Equal(0, typeof(Form1).Assembly.EntryPoint.Invoke(null, null));
    }

    [Fact]
    public void VymazLeavesThePictureWhiteAndForgetsTheClickedVertices()
    {
        Click(50, 50, 150, 50, 100, 150);
        Press("obrys");
        Click(300, 300);
        Press("vymaz");
        AssertColor(Color.White, Shot(), 100, 50);
        Click(300, 50, 350, 50);
        Press("obrys");
        // Only two vertices follow "vymaz", so a nonempty error shows the earlier clicks were
        // dropped.
        Assert.NotEqual("", form.Controls["error"].Text);
    }

    [Fact]
    public void ObrysDrawsTheClosedOutlineAndTheNextClicksBeginANewPolygon()
    {
        Click(50, 50, 250, 50, 250, 150, 50, 150);
        Press("obrys");
        Bitmap b = Shot();
        AssertColor(Color.Black, b, 150, 50);
        AssertColor(Color.Black, b, 50, 100);
        // The rectangle's center stays white: "obrys" draws edges only.
        AssertColor(Color.White, b, 150, 100);
        Assert.Equal("", form.Controls["error"].Text);
        Click(300, 300, 350, 300);
        Press("obrys");
        Assert.NotEqual("", form.Controls["error"].Text);
    }

    [Fact]
    public void ObrysWithTwoVerticesReportsAndDrawsNoLine()
    {
        Click(50, 50, 250, 50);
        Press("obrys");
        Assert.NotEqual("", form.Controls["error"].Text);
        AssertColor(Color.White, Shot(), 150, 50);
    }

    [Fact]
    public void KresliFillsAConcavePolygonAndLeavesItsNotchWhite()
    {
        // Vertex (150,150) cuts a notch from the square, so (150,200) lies outside the filled
        // shape.
        Click(50, 50, 250, 50, 250, 250, 150, 150, 50, 250);
        Press("obrys");
        Press("kresli");
        Bitmap b = Shot();
        AssertColor(Color.Red, b, 70, 200);
        AssertColor(Color.Red, b, 230, 200);
        AssertColor(Color.Red, b, 150, 100);
        AssertColor(Color.White, b, 150, 200);
        AssertColor(Color.White, b, 300, 100);
        Assert.Equal("", form.Controls["error"].Text);
    }

    [Fact]
    public void KresliBeforeObrysReports()
    {
        Press("kresli");
        Assert.NotEqual("", form.Controls["error"].Text);
    }
}
