/// <summary>
/// How hard a hit lands: Normal, Hard or Broken, numbered 0 to 2.
/// </summary>
public enum HitType { Normal, Hard, Broken }
