/// <summary>
/// The game's remote settings. No remote config is fetched here, so the defaults apply.
/// </summary>
public class FirebaseRemoteConfig
{
    public static readonly FirebaseRemoteConfig instance = new FirebaseRemoteConfig();

    // The level order column in use.
    public ReadLevelorderTable.Attribute getLevelOrder()
    {
        return ReadLevelorderTable.Attribute.OrderA;
    }
}
