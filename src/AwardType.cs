/// <summary>
/// Kind of prize a lottery spin awards: skin or coins.
/// </summary>
public enum AwardType {
	Skin,
	Coin
}
