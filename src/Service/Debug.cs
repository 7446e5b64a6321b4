namespace Service
{
	/// <summary>
	/// The game's log: each call says whether its message is shown; hands on to UnityEngine.Debug.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message, bool show = true)
		{
			if (show)
				UnityEngine.Debug.Log(message);
		}

		public static void Log(object message, bool show, UnityEngine.Object context)
		{
			if (show)
				UnityEngine.Debug.Log(message, context);
		}

		public static void LogError(object message, bool show = true)
		{
			if (show)
				UnityEngine.Debug.LogError(message);
		}

		/// <summary>
		/// Reported as a warning, so the editor's Error Pause does not stop the game on it.
		/// </summary>
		public static void LogErrorWOPause(object message, bool show = true)
		{
			if (show)
				UnityEngine.Debug.LogWarning(message);
		}
	}
}
