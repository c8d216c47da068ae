using System;
namespace MacMBoxExport
{
	public static class Log
	{
		/// <summary>
		/// Appends one line to ErrorLog.txt on the Desktop, beside DirInfo.txt. Never throws.
		/// </summary>
		public static void WriteErrorLog (string strMessage)
		{
			try
			{
				System.IO.File.AppendAllText (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Desktop) + "/ErrorLog.txt", strMessage + Environment.NewLine);
			}
			catch (Exception )
			{
			}
		}
	}
}
