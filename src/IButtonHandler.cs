/// <summary>
/// A button's handler; the button's onClick calls Execute.
/// </summary>
public interface IButtonHandler
{
    void Execute();
}
