/// <summary>
/// Callback delegate types: one with a single argument, one without.
/// </summary>
public class Delegates {
    public delegate void CallBackWith1Params<T>(T param);
    public delegate void CommonCallBack();
}
