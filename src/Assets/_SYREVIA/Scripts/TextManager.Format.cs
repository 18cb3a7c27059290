using UnityEngine;
using System.Collections;

public partial class TextManager
{
	// Wraps the text at its spaces into lines of at most lineLength letters, from the letter `start` on;
	// a word longer than a line is cut.
	public virtual string Format(string text, int lineLength, int start)
	{
		if (text == null)
			return string.Empty;
		string result = text.Substring(0, Mathf.Min(start, text.Length));
		int column = 0;
		foreach (string word in text.Substring(Mathf.Min(start, text.Length)).Replace("\n", " \n ").Split(' '))
		{
			if (word.Length == 0)
				continue;
			if (word == "\n")
			{
				result += "\n";
				column = 0;
				continue;
			}
			string rest = word;
			if (column > 0 && column + 1 + rest.Length > lineLength)
			{
				result += "\n";
				column = 0;
			}
			else if (column > 0)
			{
				result += " ";
				column++;
			}
			while (rest.Length > lineLength)
			{
				result += rest.Substring(0, lineLength) + "\n";
				rest = rest.Substring(lineLength);
			}
			result += rest;
			column += rest.Length;
		}
		return result;
	}
}
