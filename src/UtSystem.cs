/// <summary>
/// Returns milliseconds since local midnight; for example, 01:00:00.500 gives 3600500.
/// </summary>
public class UtSystem
{
    public static long getUserTimeMSec()
    {
        return (System.DateTime.Now.Hour * 3600000 + System.DateTime.Now.Minute * 60000 + System.DateTime.Now.Second * 1000 + System.DateTime.Now.Millisecond);
    }
}
