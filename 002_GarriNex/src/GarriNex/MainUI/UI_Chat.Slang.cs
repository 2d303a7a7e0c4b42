using System.Text.RegularExpressions;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// A user's message with each word of the slang table masked (a star a letter, any case).
	/// </summary>
	public partial class UI_Chat
	{
		public string ReplaceSlangString(string message)
		{
			foreach (RefSlang.RefSlang_Record row in RefSlang.GetInstance()._table_data.Values)
			{
				if (!string.IsNullOrEmpty(row.word))
					message = Regex.Replace(message, Regex.Escape(row.word), new string('*', row.word.Length), RegexOptions.IgnoreCase);
			}
			return message;
		}
	}
}
