/*
 * Instantiates a dialog prefab under this object, sets its title, body and button labels, and
 * shows it. Both public methods go through Open and return the live dialog to the caller.
 */
using UnityEngine;

/// <summary>
/// Opens the store's confirm and notice dialogs from their prefabs.
/// </summary>
public class DialogManager : SingletonScript<DialogManager> {
	public Dialog oneButtonDialogPrefab;
	public Dialog twoButtonDialogPrefab;

	public Dialog ShowOneButtonDialog (string title, string body, string buttonText) {
		return Open(oneButtonDialogPrefab, title, body, new string[] { buttonText }, new string[] { "Button 1" });
	}

	public Dialog ShowTwoButtonDialog (string title, string body, string button1Text, string cancelText) {
		return Open(twoButtonDialogPrefab, title, body, new string[] { button1Text, cancelText }, new string[] { "Button 1", "Cancel Button" });
	}

	/// <summary>
	/// labels and names are built in matching order, one entry per button, with the cancel button
	/// last.
	/// </summary>
	Dialog Open (Dialog prefab, string title, string body, string[] labels, string[] names) {
		Dialog dialog = Instantiate(prefab, transform);
		dialog.SetText(title, body, labels, names);
		dialog.Show();
		return dialog;
	}
}
