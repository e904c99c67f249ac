/*
 * Holds one parsed data row: two integer address fields, an object name and a description, each
 * set by the parser through its property setters.
 */
namespace MppParserUtils
{
	public class MppParsedInfo
	{
		private int address;
		private int subAddress;
		private string objectName;
		private string description;
		public int Address {
			get { return address; }
			set { address = value; }
		}
		public int SubAddress {
			get { return subAddress; }
			set { subAddress = value; }
		}
		public string ObjectName {
			get { return objectName; }
			set { objectName = value; }
		}
		public string Description {
			get { return description; }
			set { description = value; }
		}
		public MppParsedInfo()
		{
		}
	}
}
