/// <summary>
/// The garden modes as NiwasakiMain.getNiwasakiMode() returns them.
/// </summary>
public enum Niwasaki_MODE
{
    NIWASAKI = 0,   //通常の庭先モード
}
