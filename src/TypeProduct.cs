/// <summary>
/// The values 0 to 2 follow declaration order. Inserting a member shifts the later ones.
/// </summary>
public enum TypeProduct
{
    Consumable,
    NonConsumable,
    Free
}
