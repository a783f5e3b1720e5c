namespace LitJson
{
	/// <summary>
	/// Tokens of the JSON reader, named by JsonException.
	/// </summary>
	internal enum ParserToken
	{
		None,
	}
}
