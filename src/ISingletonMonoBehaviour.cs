/// <summary>
/// Internal interface exposing one read-only bool property, isSingletonObject, for implementers.
/// </summary>
interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }

}
