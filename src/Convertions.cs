/*
 * Case asset for one customer: dialogue texts, five item sprites, the correct item number and the
 * flags DialogueManager reads to score the case.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Conver 1")]
public class Convertions : ScriptableObject
{
    public string Name;
    public Texts text1;
    public Texts text2;
    public Texts text3;
    public Texts text4;
    public Texts text5;
    public Texts text6;
    public Texts text7;

    public Sprite image1;
    public Sprite image2;
    public Sprite image3;
    public Sprite image4;
    public Sprite image5;

    /// <summary>
    /// Compared with the picked item number; a match calls finish, anything else calls lose.
    /// </summary>
    public int trueone;

    /// <summary>
    /// When true, losing this case adds no strike.
    /// </summary>
    public bool ignoreble;

    public bool Report;
}
