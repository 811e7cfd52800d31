/*
 * Carries a message and yes and no callbacks for DialogManager.Show.
 */
using System;
using UnityEngine;

public class YesNoDialogParams : DialogParams
{
	public string msg;

	public Action OnYesOption;

	public Action OnNoOption;
}
