/// <summary>
/// It has no named values, so a variable of this type defaults to zero.
/// </summary>
public enum eGameState
{
}
