using UnityEngine;
using System.Collections;

// ChangeObjectColor under the older name that mm.cs uses: the same component.
[System.Serializable]
public class eh : ChangeObjectColor
{
}
