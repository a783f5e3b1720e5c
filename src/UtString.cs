/*
 * Turns strings into ASCII bytes with a trailing NUL, with or without a newline before it.
 */
using System.Text;

public class UtString
{
    private UtString()
    {
    }

    public static byte[] c_str(string id)
    {
        return Encoding.ASCII.GetBytes(id + "\0");
    }

    public static byte[] c_str_ln(string id)
    {
        return Encoding.ASCII.GetBytes(id + "\n\0");
    }
}
