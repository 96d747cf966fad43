/// <summary>
/// Sends unhandled exceptions, both from Windows Forms UI threads and from the whole application
/// domain, to one handler. The handler writes the message and stack trace to a text file named
/// after the window title, shows the message in a box and closes the application.
/// </summary>
static class CrashReporter
{
    public static void RegisterHandlers()
    {
        System.Windows.Forms.Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
        // CatchException routes UI-thread exceptions to the ThreadException event. Windows Forms
        // accepts this mode change only before the first window is created, so RegisterHandlers
        // must run early.
        System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
        System.AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
    }

    private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
    {
        Report(e.Exception);
    }

    private static void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
    {
        Report((System.Exception)e.ExceptionObject);
    }

    private static void Report(System.Exception exception)
    {
        string logPath = AppPaths.GeoLite2Directory + AppUi.GetTitle() + "Error.txt";
        // WriteAllText replaces any earlier log of the same name.
        System.IO.File.WriteAllText(logPath, exception.Message + "\r\r" + exception.StackTrace);
        System.Windows.Forms.MessageBox.Show("ERROR:\r\r" + exception.Message, AppUi.GetTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        System.Windows.Forms.Application.Exit();
    }
}
