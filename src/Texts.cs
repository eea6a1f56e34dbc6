/*
 * Asset holding a speaker name, player lines and the customer's answers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Text 1")]
public class Texts : ScriptableObject
{
    public string name;
    
    [TextArea(3,10)]
    public string[] sentences;

    [TextArea(3,10)] 
    public string[] Answers;
}
