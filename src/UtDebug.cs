/*
 * Gates logging with two static flags: print and println write only when printing is on, and error
 * and errorln only when errors are on. Each write goes to the Unity console and also passes a
 * NUL-terminated ASCII byte copy to a native dump call. Both flags start false.
 */
using System.Text;

public class UtDebug
{
    private UtDebug()
    {
    }

    private static bool printEnabled = false;
    private static bool errorEnabled;

    public static void setPrintEnabled(bool enabled)
    {
        printEnabled = enabled;
    }

    public static void setErrorEnabled(bool enabled)
    {
        errorEnabled = enabled;
    }

    public static void print(string str)
    {
        if (!printEnabled) return;

        UnityEngine.MonoBehaviour.print(str);
        Live2DUnity_Plugin.live2dUnity_Dump(c_str(str));
    }

    public static void println(string str)
    {
        if (!printEnabled) return;

        UnityEngine.MonoBehaviour.print(str);
        Live2DUnity_Plugin.live2dUnity_Dump(c_str_ln(str));
    }

    public static void error(string str)
    {
        if (!errorEnabled) return;

        UnityEngine.MonoBehaviour.print(str);
        Live2DUnity_Plugin.live2dUnity_Dump(c_str(str));
    }

    public static void errorln(string str)
    {
        if (!errorEnabled) return;

        UnityEngine.MonoBehaviour.print(str);
        Live2DUnity_Plugin.live2dUnity_Dump(c_str_ln(str));
    }

    public static byte[] c_str(string id)
    {
        // The trailing NUL lets a C-style reader find the end of the string; under ASCII encoding,
        // characters outside ASCII become '?'.
        return Encoding.ASCII.GetBytes(id + "\0");
    }

    public static byte[] c_str_ln(string id)
    {
        // A newline is added before the terminator.
        return Encoding.ASCII.GetBytes(id + "\n\0");
    }
}
