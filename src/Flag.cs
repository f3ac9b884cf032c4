/// <summary>
/// Shared flag values: onOffFlag as the use argument of Data.getZukanDatas_bygenre, niwasakiMode
/// compared with NiwasakiMain.getNiwasakiMode().
/// </summary>
public class Flag
{
    public enum onOffFlag { OFF, ON };

    public static class niwasakiMode
    {
        public const int Normal = 0;    //通常の庭先モード
    }
}
