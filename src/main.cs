/// <summary>
/// Main passes null pointers and zero to WinMain, which runs Form1 and blocks until that form
/// closes.
/// </summary>
struct HINSTANCE__ { }

class Module
{
    [System.STAThread]
    public static unsafe int Main()
    {
        return WinMain(null, null, null, 0);
    }

    public static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
    {
        System.Windows.Forms.Application.Run(new zadanie12032008_pokus2.Form1());
        // The exit code is zero however the form closed.
        return 0;
    }
}
