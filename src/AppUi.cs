/*
 * Holds application-wide UI state and message helpers. The static constructor runs once, on first
 * use of the class, and sets the path separator array, the en-US culture and the window title. The
 * message box helpers read that title as their caption each time they are called. ApplyCulture
 * sets en-US on the calling thread and as the default for threads created afterwards.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

internal static class AppUi
{
	private static string title;

	/// <summary>
	/// Single-element array holding the platform's directory separator, suited to String.Split
	/// calls on paths.
	/// </summary>
	public static readonly char[] PathSeparators;

	public static CultureInfo AppCulture;

	static AppUi()
	{
		AppUi.PathSeparators = new char[]
		{
			Path.DirectorySeparatorChar
		};
		AppUi.AppCulture = new CultureInfo("en-US");
		AppUi.SetTitle("Cell Tower LatLong (TOA) v-2.2.10");
		// Turns off SVG image support in Telerik controls process-wide, once, the first time this
		// class is touched.
		RadControl.EnableSvgImages = false;
	}

	public static string GetTitle()
	{
		return AppUi.title;
	}

	private static void SetTitle(string value)
	{
		AppUi.title = value;
	}

	/// <summary>
	/// Message boxes shown after this call use the new caption, because ShowError and ShowInfo read
	/// the title on every call.
	/// </summary>
	public static void ChangeTitle(string value)
	{
		AppUi.SetTitle(value);
	}

	public static void ShowError(string message)
	{
		MessageBox.Show(message, AppUi.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
	}

	public static void ShowInfo(string message)
	{
		MessageBox.Show(message, AppUi.GetTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
	}

	public static DialogResult ConfirmYesNo()
	{
		return MessageBoxLocalizationProvider.ShowCustomMessageBox("Please confirm the selection?", "Confirm", "Cancel", MessageBoxButtons.YesNo);
	}

	public static void ApplyCulture()
	{
		Thread.CurrentThread.CurrentCulture = AppUi.AppCulture;
		CultureInfo.DefaultThreadCurrentCulture = AppUi.AppCulture;
	}

	public static void AppendBuildTag(RadForm form)
	{
		// Appends a fixed build tag from VersionTable.FormatYearMonth; calling it twice on the
		// same form appends the tag twice.
		form.Text = form.Text + " - " + VersionTable.FormatYearMonth(2403);
	}

	public static void AppendBuildTag(RadRibbonForm form)
	{
		form.Text = form.Text + " - " + VersionTable.FormatYearMonth(2403);
	}
}
