namespace Spatial.RADF.Desktop
{
	/// <summary>
	/// One column of the parameter database
	/// </summary>
	public class TelsarexParaColumn
	{
		public string _header;
		public System.Collections.Generic.List<string> _value = new System.Collections.Generic.List<string>();
		public bool _alter;
		public System.Collections.Generic.List<string> _altervalue = new System.Collections.Generic.List<string>();
	}
}
