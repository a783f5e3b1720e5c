/*
 * JsonData is a Hashtable subclass with no members of its own, so entries are stored and read
 * through the Hashtable API.
 */
using System.Collections;

namespace LitJson
{
	public class JsonData : Hashtable
	{
		#region Constructors
		public JsonData ()
		{
		}

		#endregion
	}
}
