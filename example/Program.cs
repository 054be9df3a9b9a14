/*
 * Each input line is echoed, split on spaces into at most four words and run as one command; wait
 * S steps round(S×60) frames, so wait 0.5 runs 30. After each command Run(0) steps no frame but
 * applies pending destroys and scene loads, so the next command sees them. A failing command
 * prints the inner exception's message if there is one, and reading goes on.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// 启动: 载入场景 0, 然后每行读取一条命令
Scenes.Start();
for (string line; (line = Console.ReadLine()) != null;)
{
	Console.WriteLine("> " + line);
	var words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
	try
	{
		switch (words[0])
		{
			case "wait":
				Engine.Run(Number(words[1]));
				break;
			case "tap":
				Input.Tap(new Vector3(Number(words[1]), Number(words[2]), 0));
				break;
			case "key":
				Input.Press(Enum.Parse<KeyCode>(words[1]));
				break;
			case "click":
				GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
				break;
			case "type":
				// Splitting into three parts keeps every space in the text, where the four-word
				// split would cut it short.
				GameObject.Find(words[1]).GetComponent<TMP_InputField>().text = line.Split(' ', 3)[2];
				break;
			case "send":
				GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
				break;
			case "screen":
				Screen();
				break;
			default:
				Console.WriteLine("命令: wait S, tap X Y, key NAME, click NAME, type NAME TEXT, send OBJECT METHOD [ARG], screen");
				break;
		}
		Engine.Run(0);
	}
	catch (Exception e)
	{
		Console.WriteLine("error: " + (e.InnerException ?? e).Message);
	}
}

// Invariant culture reads 0.5 with a dot whatever the machine's locale.
static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

// 每个可见文字 "名字: 文字", 每个按钮 "[名字]"
static void Screen()
{
	foreach (var gameObject in Engine.Objects)
	{
		if (!gameObject.activeInHierarchy)
			continue;
		var text = gameObject.GetComponent<Text>();
		if (text && text.text != "" && text.color.a > 0)
			Console.WriteLine(gameObject.name + ": " + text.text);
		if (gameObject.GetComponent<Button>())
			Console.WriteLine("[" + gameObject.name + "]");
	}
}
