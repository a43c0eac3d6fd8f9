/// <summary>
/// An object that owns a state machine; its states receive it on enter.
/// </summary>
public interface IStatedObject
{
}
