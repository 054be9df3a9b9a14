// Stand-in for TextMeshPro: its UI text and input field.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.UI.Text
	{
	}

	public class TMP_InputField : UnityEngine.MonoBehaviour
	{
		public string text = "";
	}
}
