/// <summary>
/// Contract for a menu entry: react to selection changes, step its value positively or negatively,
/// and run its action.
/// </summary>
public interface IMenuOption
{
    void UpdateSelection(bool is_selected);

    void UpdateValue(bool positive);

    void DoAction();
}
