// Stand-in for the outside AI names package: a short list of names, one picked at random.
namespace AINamesGenerator
{
	public static class Utils
	{
		private static readonly string[] _names = { "小明", "阿强", "小红", "老王", "大卫", "丽丽" };

		public static string GetRandomName() => _names[UnityEngine.Random.Range(0, _names.Length)];
	}
}
