/// <summary>
/// Game modes as the server counts them: 0 = normal, 1 = arcade.
/// </summary>
public enum QQGameModes
{
    NORMAL,
    ARCADE
}
