// Stand-in for the native alert dialog plugin: it shows nothing and records the title and message.
using UnityEngine;

public static class CustomDialog
{
	public static void ShowAlertDialog(string title, string message)
	{
		Runtime.Record("CustomDialog.ShowAlertDialog \"" + title + "\" \"" + message + "\"");
	}
}
