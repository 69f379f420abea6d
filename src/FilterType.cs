/// <summary>
/// The owner of tickets. A ticket keeps its owner, and equality ignores it.
/// </summary>
internal sealed class FilterType
{
}
