/// <summary>
/// Declares a class that has no fields, constructors or methods.
/// </summary>
public class bottomRightPartCategoryPanelController
{
}
