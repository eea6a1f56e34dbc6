/*
 * Item buttons: hover scaling between full and three-quarter size, and the pick, which ends the
 * case through DialogueManager as a win or a loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectItem : MonoBehaviour
{
    private DialogueManager dm;
    void Start()
    {
        dm = FindObjectOfType<DialogueManager>();
    }

    public void IsSelected(GameObject item)
    {
        item.transform.localScale = new Vector3(1f,1f,1f);
    }
    
    public void IsSelecteded(GameObject item)
    {
        item.transform.localScale = new Vector3(0.75f,0.75f,1f);
    }

    public void Selectitemnumber(int i)
    {
        // At csc 11 the items show mafia sprites, so the answer is mtrueone rather than a case
        // asset's trueone.
        if (dm.csc == 11)
        {
            if (i == dm.mtrueone)
            {
                dm.finish();
            }
            else
            {
                dm.lose();
            }
        }    
        else if (dm.cs[dm.csc].trueone == i)
        {
            dm.finish();
        }
        else
        {
            dm.lose();
        }
    }
}
