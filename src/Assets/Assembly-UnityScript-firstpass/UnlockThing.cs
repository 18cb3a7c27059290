using UnityEngine;

// The card of the unlock wheel's winnings: it shows the won items one at a time, a tap shows the next, and after the
// last it ends itself (the manager waits for that). Items the manager destroyed (fewer than three won) are skipped.
[System.Serializable]
public class UnlockThing : MonoBehaviour
{
	public GameObject unlock1Item;
	public GameObject unlock2Item;
	public GameObject unlock3Item;
	public TextMesh unlock1Text;
	public TextMesh unlock2Text;
	public TextMesh unlock3Text;
	[HideInInspector]
	public int current;

	public virtual void Start()
	{
		current = 0;
		Show();
	}

	public virtual void Clicked()
	{
		current++;
		while (current < 3 && Item(current) == null)
			current++;
		if (current >= 3)
			Destroy(gameObject);
		else
			Show();
	}

	public virtual GameObject Item(int which)
	{
		return which == 0 ? unlock1Item : which == 1 ? unlock2Item : unlock3Item;
	}

	public virtual void Show()
	{
		for (int i = 0; i < 3; i++)
			if (Item(i) != null)
				Item(i).SetActive(i == current);
	}
}
