namespace Spatial.RADF.Desktop
{
	/// <summary>
	/// A part-number code and the column that it fills
	/// </summary>
	public class TelsarexParaPair
	{
		public string _argument;
		public System.Collections.Generic.List<string> _value = new System.Collections.Generic.List<string>();
	}
}
