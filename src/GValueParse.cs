/// <summary>
/// Returns the parsed int, or 0 for null, empty or non-numeric text.
/// </summary>
public class GValueParse
{
    public static int IntParse(string str)
    {
        int ret;
        if (int.TryParse(str, out ret))
            return ret;

        return 0;
    }
}
