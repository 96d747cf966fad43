/*
 * Lets the user pick a parent folder, creates a new folder there named with the current time and a
 * table name, and offers to open a folder in the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

static class FolderDialogs
{
	public static bool CreateUniqueFolder(string initialPath, string tableName, out string folderPath)
	{
		using(FolderBrowserDialog browser = new FolderBrowserDialog { SelectedPath = initialPath })
		{
			if(browser.ShowDialog() == DialogResult.OK)
			{
				// The numeric suffix is appended straight after the table name with no space, so
				// the first attempt ends in tableName followed by 1.
				string newFolderPath = Path.Combine(browser.SelectedPath, string.Format("{0:ddd-dd-MMMM-yyyy hh-mm-ss tt} {1}", DateTime.Now, tableName));
				int suffixNumber = 1;

				// The loop only exits once an unused name is found and that folder is created.
				while(true)
				{
					folderPath = newFolderPath + suffixNumber;
					if(!Directory.Exists(folderPath))
					{
						Directory.CreateDirectory(folderPath);
						return true;
					}
					suffixNumber++;
				}
			}
			// A cancelled dialog creates nothing and returns false with an empty path.
			folderPath = string.Empty;
			return false;
		}
	}

	public static void ConfirmOpenFolder(string promptMessage, string folderPath)
	{
		DialogResult dr = MessageBoxLocalizationProvider.ShowCustomMessageBox(string.Format(promptMessage, folderPath), "Open Folder", "Question", MessageBoxButtons.YesNo);
			
		if(dr == DialogResult.Yes)
		{
			Process.Start(folderPath);
		}
	}
}
