// The kind of a mouth shape.
public enum Phoneme
{
	type1
}
