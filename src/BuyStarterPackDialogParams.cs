/*
 * Parameter object for DialogManager.Show carrying zeni, diamond counts and a fighter string.
 */
using UnityEngine;

public class BuyStarterPackDialogParams : DialogParams
{
	public int zeni;

	public int diamond;

	public string fighter;
}
