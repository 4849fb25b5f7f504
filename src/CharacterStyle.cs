/// <summary>
/// The looks the player's character can take, five in all.
/// </summary>
public enum CharacterStyle {
    Face,
    Monkey,
    BasketBall,
    Panda,
    Lion
}
