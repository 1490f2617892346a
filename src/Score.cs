/*
 * Serializable groups of text and icon references for one scoreboard row and for one labelled
 * stat.
 */
using UnityEngine;

[System.Serializable]
public class Score
{
    public CCText score;
    public CCText playerName;
    public Renderer icon;
    public Renderer iconOverlay;
    public UIEditableText editableText;
}

[System.Serializable]
public class Stat
{
    public CCText score;
    public CCText label;
}
