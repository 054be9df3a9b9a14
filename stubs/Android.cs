// Stand-in for the Android activity reached through AndroidJavaClass: it prints and records each call and calls nothing back.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args) => Engine.Print("activity: " + methodName);

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		private static readonly AndroidJavaObject _activity = new AndroidJavaObject();

		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName) => (T)(object)_activity;
	}
}
