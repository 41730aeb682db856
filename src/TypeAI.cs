/// <summary>
/// The implicit values 0 and 1 follow declaration order.
/// </summary>
public enum TypeAI
{
    UsualCat,
    Astronomical
}
