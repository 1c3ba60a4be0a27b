/*
 * Turns command-line arguments into a map so that flags and positional values can be looked up by
 * key.
 */
using System.Collections.Generic;

namespace BeardedManStudios
{
	public static class ArgumentParser
	{
		/// <summary>
		/// Parses the command LineArguments into a Dictionary so that the value can be accessed via the key
		/// Note: The args keys and values start Case Sensitive
		/// </summary>
		/// <param name="args">Commnd LineArguments</param>
		/// <returns>Dictionary of args</returns>
		public static Dictionary<string, string> Parse(string[] args)
		{
			Dictionary<string, string> arguments = new Dictionary<string, string>();
			int argCounter = 0;

			for (int i = 0; i < args.Length; i++)
			{
				// For {"-port","15937","--host","x"} the result is -port→15937, --host→--host and
				// 0→x; a '-' flag takes the next item as its value (empty when it is the last item),
				// and a repeated key makes Add throw.
				if (args[i].StartsWith("--"))		//For parsing '--' args
					arguments.Add(args[i], args[i]);
				else if (args[i].StartsWith("-"))	//For parsing '-' args
					arguments.Add(args[i++], i < args.Length ? args[i] : string.Empty);
				else arguments.Add((argCounter++).ToString(), args[i]);
			}

			return arguments;
		}
	}
}
