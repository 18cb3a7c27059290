using System;

//This file contains functionality involved with the "Page" microgame.

[Serializable]
public class Page
{
    public string line1;
    public string line2;
    public string line3;
    public string numberText;
    public string phoneNumber;
    public bool pizza;
}
