/*
 * Gives each player a persistent seven-digit random number and a letter code derived from it, both
 * saved in PlayerPrefs the first time. The number is then shown as the sixth dialogue line of this
 * object's TextManager.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SingNoteTrickery : MonoBehaviour
{
	public SingNoteTrickery()
	{
	}

	public virtual void Start()
	{
		// The fresh number is used only when none is saved, so the saved value stays stable across
		// runs.
		int number = UnityEngine.Random.Range(1000000, 9000000);
		if (!PlayerPrefs.HasKey("ThisPlayersSecretNumber"))
		{
			PlayerPrefs.SetInt("ThisPlayersSecretNumber", number);
		}
		if (!PlayerPrefs.HasKey("ThisPlayersSecretCode"))
		{
			PlayerPrefs.SetString("ThisPlayersSecretCode", GetCode(PlayerPrefs.GetInt("ThisPlayersSecretNumber")));
		}
		((TextManager)GetComponent(typeof(TextManager))).lines[5].dialogue = PlayerPrefs.GetInt("ThisPlayersSecretNumber").ToString();
	}

	public virtual void Update()
	{
	}

	public virtual string GetCode(int number)
	{
		string text = string.Empty;
		// Character i comes from the sum of the digits before position i, so the first always
		// comes from 0 and the last digit never counts. For 1234567 the sums are 0, 1, 3, 6, 10,
		// 15, 21.
		for (int i = 0; i < number.ToString().Length; i = 1 + i)
		{
			int num = 0;
			for (int j = 0; j < i; j = 1 + j)
			{
				num += GetNumber(number.ToString()[j].ToString());
			}
			text = RuntimeServices.op_Addition(text, GetLetter(num));
		}
		return text;
	}

	public virtual int GetNumber(string text)
	{
		// Non-digit characters count as 0.
		return text switch
		{
			"0" => 0, 
			"1" => 1, 
			"2" => 2, 
			"3" => 3, 
			"4" => 4, 
			"5" => 5, 
			"6" => 6, 
			"7" => 7, 
			"8" => 8, 
			"9" => 9, 
			_ => 0, 
		};
	}

	public virtual string GetLetter(int number)
	{
		// Values above 24 wrap down by 24 into 1 to 24, so 30 maps like 6.
		while (number > 24)
		{
			number -= 24;
		}
		return number switch
		{
			0 => "A", 
			1 => "B", 
			2 => "C", 
			3 => "G", 
			4 => "E", 
			5 => "F", 
			6 => "D", 
			7 => "H", 
			8 => "K", 
			9 => "I", 
			10 => "L", 
			11 => "M", 
			12 => "N", 
			13 => "O", 
			14 => "P", 
			15 => "Z", 
			16 => "R", 
			17 => "S", 
			18 => "T", 
			19 => "U", 
			20 => "V", 
			21 => "W", 
			22 => "X", 
			23 => "Y", 
			24 => "Q", 
			_ => "A", 
		};
	}

	public virtual void Main()
	{
	}
}
