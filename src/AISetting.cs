/*
 * Holds one serializable integer value for an AI setting.
 */
using System;

[Serializable]
public class AISetting
{
	public int Value;
}
