/*
 * Carries message text; BoosterDialog fills it for its ads-unavailable notice.
 */
using UnityEngine;

public class MessageDialogParams : DialogParams
{
	public string msg;
}
