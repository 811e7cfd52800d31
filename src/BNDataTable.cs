/*
 * Finds a record by its public int id field, read through reflection; it returns default when none
 * matches.
 */
using System.Collections.Generic;

public class BNDataTable<T>
{
    public List<T> records = new List<T>();

    public T GetRecord(int id)
    {
        var field = typeof(T).GetField("id");
        return records.Find(r => (int)field.GetValue(r) == id);
    }
}
