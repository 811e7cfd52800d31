/*
 * Parameter object for DialogManager.Show carrying one diamond amount.
 */
using UnityEngine;

public class BuyDiamondDialogParams : DialogParams
{
	public int diamond;
}
