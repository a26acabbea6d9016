namespace Pos.Globalization
{
	/// <summary>
	/// A state or province as a code and display-name pair. Both values are fixed at construction
	/// and never change after.
	/// </summary>
	public class State
	{
		#region Private Fields

		private string _code;
		private string _displayName;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the state or province ISO 3166 code.
		/// </summary>
		public string Code
		{
			get { return _code; }
		}

		/// <summary>
		/// Gets the state or province display name.
		/// </summary>
		public string DisplayName
		{
			get { return _displayName; }
		}

		#endregion

		#region Constructor

		public State(string code, string displayName)
		{
			_code = code;
			_displayName = displayName;
		}
		#endregion

	}
}
