/// <summary>
/// Direction of a hit, with None as the default value 0.
/// </summary>
public enum HitDirection { None, Horizontal, Vertical }
