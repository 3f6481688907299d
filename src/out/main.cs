class Module
{
    public static unsafe int WinMain(global::HINSTANCE__* hInstance, global::HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
    {
        System.Threading.Thread.CurrentThread.ApartmentState = System.Threading.ApartmentState.STA;
        System.Windows.Forms.Application.Run(new zadanie12032008_pokus2.Form1());
        int @after = 0;
        return @after;
    }
}
