// The unlock wheel's host Dylan: he talks as the dollar store's shopkeeper does (one of the clips as a cutscene line, the mouth moving while it lasts).
[System.Serializable]
public class DylanTalk : WelveraTalk
{
}
