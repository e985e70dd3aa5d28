using System;
using System.IO;
namespace Logger
{
	public class EvbeMexLog
	{
		/// <summary>
		/// Empties the log by deleting and recreating it. Path is joined to the file name by plain
		/// concatenation, so it needs its trailing separator ("logs/" + "app.txt").
		/// </summary>
		public static bool ResetLog(string Path, string LogFileName)
		{
			bool result;
			if (File.Exists(Path + LogFileName))
			{
				try
				{
					File.Delete(Path + LogFileName);
					// If the delete succeeds but this create throws, the file is left deleted and
					// false is returned.
					File.Create(Path + LogFileName).Dispose();
					result = true;
				}
				catch
				{
					result = false;
				}
			}
			else
			{
				// A missing file counts as success and is not created here.
				result = true;
			}
			return result;
		}

		public static void NewSession(string Path, string LogFileName)
		{
			// Only this entry point creates the directory; Add and LogError expect it to exist.
			if (!Directory.Exists(Path))
			{
				Directory.CreateDirectory(Path);
			}
			EvbeMexLog.Session(Path, LogFileName);
		}

		private static void Session(string Path, string LogFileName)
		{
			if (!File.Exists(Path + LogFileName))
			{
				File.Create(Path + LogFileName).Dispose();
			}
			TextWriter textWriter = new StreamWriter(Path + LogFileName, true);
			textWriter.WriteLine(string.Empty);
			textWriter.WriteLine(string.Empty);
			// Fields are not zero-padded, so 9:05 prints as "9 : 5". Each DateTime.Now is read
			// separately.
			textWriter.WriteLine("----------------------- " + DateTime.Now.Day + "-" + DateTime.Now.Month + "-" + DateTime.Now.Year + " " + DateTime.Now.Hour + " : " + DateTime.Now.Minute + " -----------------------");
			textWriter.Flush();
			textWriter.Close();
			textWriter.Dispose();
		}

		/// <summary>
		/// Unlike LogError, failures here reach the caller.
		/// </summary>
		public static void Add(string msg, string Path, string LogFileName)
		{
			if (!File.Exists(Path + LogFileName))
			{
				File.Create(Path + LogFileName).Dispose();
			}
			TextWriter textWriter = new StreamWriter(Path + LogFileName, true);
			textWriter.WriteLine("> " + msg);
			textWriter.Flush();
			textWriter.Close();
			textWriter.Dispose();
		}

		public static void LogError(string Err, string Path, string ErrorFileName)
		{
			// Any failure, such as a missing directory, is swallowed, so error logging never
			// throws.
			try
			{
				if (!File.Exists(Path + ErrorFileName))
				{
					File.Create(Path + ErrorFileName).Dispose();
				}
				TextWriter textWriter = new StreamWriter(Path + ErrorFileName, true);
				textWriter.WriteLine(DateTime.Now.ToString() + " --- " + Err);
				textWriter.Flush();
				textWriter.Close();
				textWriter.Dispose();
			}
			catch
			{
			}
		}
	}
}
