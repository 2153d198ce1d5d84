/// <summary>
/// Four values; undefined is 0, the default of any Tagg field.
/// </summary>
public enum Tagg
{
    undefined,
    Respawn,
    Box,
    Stone
}
