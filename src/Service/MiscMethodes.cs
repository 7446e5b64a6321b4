using UnityEngine.SceneManagement;

namespace Service
{
	public static class MiscMethodes
	{
		/// <summary>
		/// "1st" is the first (training) mission, the only mission scene shipped in the build.
		/// </summary>
		public static bool IsFirstScene()
		{
			return SceneManager.GetActiveScene().name == "1st";
		}
	}
}
