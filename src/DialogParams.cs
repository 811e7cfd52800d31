/*
 * Empty base type that DialogManager passes to each dialog's Setup.
 */
using UnityEngine;

public class DialogParams
{
}
