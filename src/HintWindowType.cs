/// <summary>
/// Two hint window kinds, with character as 0 and bottomButtons as 1.
/// </summary>
public enum HintWindowType
{
    character,
    bottomButtons,
}
