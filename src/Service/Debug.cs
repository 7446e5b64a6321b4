namespace Service
{
	/// <summary>
	/// The game's log: hands on to UnityEngine.Debug, and a message marked show also goes to the
	/// on-screen lines of MSGR.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message, bool show = true)
		{
			UnityEngine.Debug.Log(message);
			Show(message, show);
		}

		public static void Log(object message, bool show, UnityEngine.Object context)
		{
			UnityEngine.Debug.Log(message, context);
			Show(message, show);
		}

		public static void LogError(object message, bool show = true)
		{
			UnityEngine.Debug.LogError(message);
			Show(message, show);
		}

		/// <summary>
		/// Reported as a warning, so the editor's Error Pause does not stop the game on it.
		/// </summary>
		public static void LogErrorWOPause(object message, bool show = true)
		{
			UnityEngine.Debug.LogWarning(message);
			Show(message, show);
		}

		static void Show(object message, bool show)
		{
			if (show)
				MSGR.Message(message.ToString());
		}
	}
}
