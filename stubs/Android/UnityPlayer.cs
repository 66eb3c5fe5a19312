// Stand-in for the Java side of the Unity player on Android (com.unity3d.player.UnityPlayer):
// UnitySendMessage hands a plugin's answer to a GameObject found by name.
namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			UnityEngine.GameObject.Find(gameObjectName).SendMessage(methodName, message);
		}
	}
}
