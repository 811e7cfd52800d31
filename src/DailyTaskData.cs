/*
 * Serializable save entry for one daily task: an int counter and a claimed flag.
 */
using System;

[Serializable]
public class DailyTaskData
{
    public int number;
    public bool isClaimed;
}
