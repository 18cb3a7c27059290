/*
 * Holds four public integers that Unity can serialize as one record.
 */
using UnityEngine;

[System.Serializable]
public class Order
{
	public int one;
	public int two;
	public int three;
	public int four;
}
