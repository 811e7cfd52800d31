/// <summary>
/// View with no behavior beyond its View base.
/// </summary>
public class EmptyView : View
{

}
