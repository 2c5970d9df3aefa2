/// <summary>
/// A BBContentArea subtype that adds no members, so it behaves exactly as its base.
/// </summary>
public class BBImageArea: BBContentArea
{
}
