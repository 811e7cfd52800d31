/*
 * Parameter object for DialogManager.Show carrying one zeni amount.
 */
using UnityEngine;

public class BuyZeniDialogParams : DialogParams
{
	public int zeni;
}
