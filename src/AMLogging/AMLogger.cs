using System;
using UnityEngine;

namespace AMLogging
{
	/// <summary>
	/// Writes exceptions through Debug, each line starting with the prefix given at GetInstance.
	/// </summary>
	public class AMLogger
	{
		string prefix;

		AMLogger(string prefix)
		{
			this.prefix = prefix;
		}

		public static AMLogger GetInstance(string prefix)
		{
			return new AMLogger(prefix);
		}

		public void LogException(Exception e)
		{
			Debug.LogError(prefix + e);
		}
	}
}
