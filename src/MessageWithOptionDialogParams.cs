/*
 * Carries message text, option and back callbacks, and two strings; BoosterDialog leaves
 * OnBackButton null.
 */
using System;
using UnityEngine;

public class MessageWithOptionDialogParams : DialogParams
{
	public string msg;

	public Action OnOptionButton;

	public Action OnBackButton;

	public string option;

	public string defaultOption;
}
