/*
 * Button handler: sets flags on the scene's DialogueManager, plays this button's Texts, may end
 * the case as a loss or open item selection, then hides its own button.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Texts dialogue;

    public bool itsdone;

    public bool itsignore;

    public bool itsstart;

    public bool diadone;
    
    public bool itsdead;

    public bool itspolice;

    public void TriggerDialogue()
    {
        if (itspolice)
        {
            FindObjectOfType<DialogueManager>().itspoliced = true;
        }

        if (itsstart)
        {
            FindObjectOfType<DialogueManager>().BAC = false;
        }
        
        // Ends the day 2 police talk: setscene then takes the Work branch and publicdo resets the
        // buttons before this line plays.
        if (diadone)
        {
            FindObjectOfType<DialogueManager>().diadone = true;
            FindObjectOfType<DialogueManager>().setscene();
            FindObjectOfType<DialogueManager>().publicdo();

        }
        
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
        // lose runs after StartDialogue, so the losing bubble replaces this button's line.
        if (itsdead)
        {
            FindObjectOfType<DialogueManager>().lose();
        }
        // itsdone opens the item row once the customer has replied; itsignore counts the case as
        // lost.
        if (itsdone)
        {
            FindObjectOfType<DialogueManager>().itemselect = true;
            FindObjectOfType<DialogueManager>().buttonparent.SetActive(false);
        }else if (itsignore)
        {
            FindObjectOfType<DialogueManager>().lose();
        }
        gameObject.SetActive(false);
    }
}
