/*
 * Runs a scene of customer cases, with Day, csc and Ignores kept in PlayerPrefs across scene
 * loads. Start picks the day's music and sets up the case. A DialogueTrigger calls StartDialogue,
 * whose typed player line leads to the customer's typed reply and then to choice buttons or the
 * item row. finish and lose close a case, and publicdo saves csc, resets the UI, then sets up the
 * next case, the mafia case at csc 11, or the next day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class DialogueManager : MonoBehaviour
{
    public Convertions[] cs;
    /// <summary>
    /// Current case index, saved to PlayerPrefs by publicdo; 11 is the mafia case and 12 sends
    /// setscene to the menu scene.
    /// </summary>
    public int csc;
    public int Trueone;
    public int mtrueone = 4;
    public Texts text;
    public GameObject NPCPhoto;
    public Text nameText;
    public Text dialogueText;

    public string CustomerName;
    public Text CustomerText;

    public Text DayText;
    
    public GameObject PTP;
    public GameObject PT;
    public GameObject NTP;
    public GameObject NT;
    public GameObject buttonparent;
    public GameObject NewButton;

    public GameObject[] buttons;
    public GameObject[] pbuttons;
    public GameObject[] mbuttons;
    public GameObject[] Items;
    public GameObject[] ignores;

    /// <summary>
    /// Set once the choice buttons have been shown for this customer; an itsstart trigger clears it
    /// so the next typed reply shows them again.
    /// </summary>
    public bool BAC;
    public bool itsdone = true;

    public bool itemselect;

    /// <summary>
    /// Marks the day 2 police talk as over, sending setscene and the button choice down their usual
    /// paths.
    /// </summary>
    public bool diadone;

    private int buttonscount;
    private GameObject playerBubble;
    private GameObject customerBubble;

    public Texts mafiaD;
    public Texts mafiaY;

    public Animator animator;
    private Queue<string> Psentences;
    private Queue<string> Nsentences;

    public GameObject Work;
    public GameObject Police;
    public GameObject friend;
    public GameObject Boss;
    
    public GameObject Mafia;
    public GameObject MafiaScreen;
    public Sprite[] msprites;
    
    public AudioSource Loop1;
    public AudioSource Loop2;
    public AudioSource Loop3;
    public AudioSource Loop4;
    public AudioSource Loop5;
    public AudioSource Loop6;
    
    public AudioSource Giris1;
    public AudioSource Giris2;
    public AudioSource Giris3;
    public AudioSource Giris4;
    public AudioSource Giris5;
    public AudioSource Giris6;
    
    public AudioSource mafia;
    public AudioSource mafialoop;
    public AudioSource mafiachoice;
    public AudioSource mafiachoiceloop;
    public AudioSource GoodAnd;

    public GameObject DeadScene;
    public GameObject FiredScene;
    public GameObject GoodScene;

    public AudioSource audioSource;
    public AudioSource audioSourceL;

    /// <summary>
    /// One-shot flag: after the next typed customer reply, police() closes the case.
    /// </summary>
    public bool itspoliced;

    // Start is called before the first frame update
    void Start()
    {
        DayText.text = "Day " + PlayerPrefs.GetInt("Day", 1);
        Music();
        setscene();
        Psentences = new Queue<string>();
        Nsentences = new Queue<string>();
    }

    public void Exit()
    {
        SceneManager.LoadScene(0);
    }

    public void goMenu()
    {
        PlayerPrefs.SetInt("Day",1);
        PlayerPrefs.SetInt("csc",0);
        PlayerPrefs.SetInt("Ignores",0);
        SceneManager.LoadScene(0);
    }

    public void Music()
    {
        // Day N pairs GirisN with LoopN; any day outside 1 to 6 keeps the previous audioSource.
        switch (PlayerPrefs.GetInt("Day",1))
        {
            case 1:
                audioSource = Giris1;
                audioSourceL = Loop1;
                break;
            case 2:
                audioSource = Giris2;
                audioSourceL = Loop2;
                break;
            case 3:
                audioSource = Giris3;
                audioSourceL = Loop3;
                break; 
            case 4:
                audioSource = Giris4;
                audioSourceL = Loop4;
                break;
            case 5:
                audioSource = Giris5;
                audioSourceL = Loop5;
                break;
            case 6:
                audioSource = Giris6;
                audioSourceL = Loop6;
                break;
        }
        audioSource.Play();
    }

    public void Update()
    {
        // When the intro clip ends, the loop clip is put on the same source and played; from then
        // on it is replayed each time it ends.
        if (!audioSource.isPlaying)
        {
            audioSource.clip = audioSourceL.clip;
            audioSource.Play();
        }
    }

    public void setscene()
    {
        // Day 2 opens with the police talk until diadone is set; days 4 and 5 show the friend or
        // the boss instead of Work; every other day shows Work.
        if (PlayerPrefs.GetInt("Day",1) == 2 && !diadone)
        {
            NewButton.SetActive(false);
            Police.SetActive(true);
        }else if (PlayerPrefs.GetInt("Day",1) == 4)
        {  
            friend.SetActive(true);
        }else if (PlayerPrefs.GetInt("Day",1) == 5)
        {
            Boss.SetActive(true);
        }
        else
        {
            Work.SetActive(true);
        }
        
        
        // Reads the saved index rather than the field, so publicdo saves csc before calling here.
        csc = PlayerPrefs.GetInt("csc",0);

        // csc 12 comes after the last case, so the menu scene is loaded.
        if (csc == 12)
        {
            SceneManager.LoadScene(0);
        }
        
        // Strike icons: the first Ignores icons turn white and the rest grey; with Ignores 1 and
        // two icons, the first is white and the second grey.
        for (int i = 0; i < ignores.Length; i++)
        {
            if (i < PlayerPrefs.GetInt("Ignores",0))
            {
                ignores[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                ignores[i].GetComponent<Image>().color = Color.grey;
            }
        }
        itsdone = true;
        // text1 goes on the opening button, text2 to text5 on the four choice buttons, and the
        // five sprites on the item row; text6 and text7 wait for finish and lose.
        Trueone = cs[csc].trueone;
        CustomerName = cs[csc].Name;
        NewButton.GetComponent<DialogueTrigger>().dialogue = cs[csc].text1;
        buttons[0].GetComponent<DialogueTrigger>().dialogue = cs[csc].text2;
        buttons[1].GetComponent<DialogueTrigger>().dialogue = cs[csc].text3;
        buttons[2].GetComponent<DialogueTrigger>().dialogue = cs[csc].text4;
        buttons[3].GetComponent<DialogueTrigger>().dialogue = cs[csc].text5;
        
        Items[0].GetComponent<Image>().sprite = cs[csc].image1;
        Items[1].GetComponent<Image>().sprite = cs[csc].image2;
        Items[2].GetComponent<Image>().sprite = cs[csc].image3;
        Items[3].GetComponent<Image>().sprite = cs[csc].image4;
        Items[4].GetComponent<Image>().sprite = cs[csc].image5;
    }

    /// <summary>
    /// Replaces the player bubble with a fresh copy under PTP, with the name in its first child and
    /// the line in its second; text is kept for AnswerDialogue.
    /// </summary>
    public void StartDialogue(Texts texts)
    {
        NPCPhoto.SetActive(true);
        text = texts;
        
        Destroy(playerBubble);
        
        playerBubble = Instantiate(PT, PTP.transform.position, Quaternion.identity);
        playerBubble.transform.SetParent(PTP.transform);
        
        dialogueText = playerBubble.transform.GetChild(1).GetComponent<Text>();
        nameText = playerBubble.transform.GetChild(0).GetComponent<Text>();
        
        nameText.text = text.name;
        
        Psentences.Clear();
        
        // Only the first sentence is typed; TypePlayerSentence moves straight on to AnswerDialogue
        // after one line.
        foreach (string sentence in text.sentences)
        {
            Psentences.Enqueue(sentence);
        }
        
        DisplayPlayerSentence();
    }

    /// <summary>
    /// Builds the customer bubble the same way under NTP, titled with CustomerName, and queues the
    /// Answers of the Texts last given to StartDialogue.
    /// </summary>
    public void AnswerDialogue()
    {
        Destroy(customerBubble);
        
        customerBubble = Instantiate(NT, NTP.transform.position, Quaternion.identity);
        customerBubble.transform.SetParent(NTP.transform);

        CustomerText = customerBubble.transform.GetChild(1).GetComponent<Text>();
        customerBubble.transform.GetChild(0).GetComponent<Text>().text = CustomerName;
        
        Nsentences.Clear();
        
        foreach (string sentence in text.Answers)
        {
            Nsentences.Enqueue(sentence);
        }
        
        DisplayNPCSentence();
    }

    public void DisplayPlayerSentence()
    {
        if (Psentences.Count == 0)
        {
            return;
        }

        string sentence = Psentences.Dequeue();
        StopAllCoroutines();
        StartCoroutine(TypePlayerSentence(sentence));
    }

    public void DisplayNPCSentence()
    {
        if (Nsentences.Count == 0)
        {
            return;
        }

        string sentence = Nsentences.Dequeue();
        StopAllCoroutines();
        StartCoroutine(TypeNPCSentence(sentence));
    }
    
    /// <summary>
    /// Types a character every 0.01 s, waits 0.5 s, then starts the reply; a 20-character line
    /// takes about 0.7 s.
    /// </summary>
    IEnumerator TypePlayerSentence (string sentence)
    {
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.5f);
        AnswerDialogue();
    }
    
    IEnumerator TypeNPCSentence (string sentence)
    {
        CustomerText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            CustomerText.text += letter;
            yield return new WaitForSeconds(0.01f);
        }

        // A pending police outcome is applied first; then the choice buttons appear once per
        // customer while BAC is clear.
        if (itspoliced)
        {
            police();
            itspoliced = false;
        }
        
        if (!BAC)
        {
            // Day 2 before the talk gets the police buttons; saved case 11 gets the mafia buttons
            // without buttonparent; anything else gets the four case buttons.
            if (PlayerPrefs.GetInt("Day",1) == 2 && !diadone)
            {
                for (int i = 0; i < pbuttons.Length; i++)
                {
                    pbuttons[i].SetActive(true);
                }
                buttonparent.SetActive(true);
                BAC = true;
            }else if (PlayerPrefs.GetInt("csc",0) == 11)
            {
                for (int i = 0; i < mbuttons.Length; i++)
                {
                    mbuttons[i].SetActive(true);
                }
                BAC = true;
            }
            else
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].SetActive(true);
                }
                buttonparent.SetActive(true);
                BAC = true;    
            }
        }

        if (itemselect)
        {
            selectitem();
        }
        
    }

    public void selectitem()
    {
        StartCoroutine(destroycon());
    }

    /// <summary>
    /// Hides both bubbles and shows the items one by one, 0.05 s apart, so the fifth appears 0.2 s
    /// after the first.
    /// </summary>
    IEnumerator destroycon()
    {
        customerBubble.SetActive(false);
        playerBubble.SetActive(false);
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetActive(true);
            yield return new WaitForSeconds(.05f);
        }
    }

    /// <summary>
    /// Correct item: at csc 11 the mafia good ending shows and csc stays put; otherwise text6 plays
    /// and csc moves to the next case.
    /// </summary>
    public void finish()
    {
        customerBubble.SetActive(true);
        playerBubble.SetActive(true);
        if (csc == 11)
        {
            StartDialogue(mafiaD);
            GoodScene.SetActive(true);
            publicdo();
            return;
        }
        StartDialogue(cs[csc].text6);
        csc++;
        publicdo();
    }

    /// <summary>
    /// Wrong item or ignored case: at csc 11 the dead ending shows; otherwise text7 plays, a strike
    /// is added unless the case is ignoreble, and a count of two shows the fired ending.
    /// </summary>
    public void lose()
    {
        customerBubble.SetActive(true);
        playerBubble.SetActive(true);
        if (csc == 11)
        {
            StartDialogue(mafiaY);
            DeadScene.SetActive(true);
            publicdo();
            return;
        }
        StartDialogue(cs[csc].text7);
        csc++;
        // csc has already been advanced, so csc - 1 is the lost case.
        if (!cs[csc - 1].ignoreble)
        {
            PlayerPrefs.SetInt("Ignores",PlayerPrefs.GetInt("Ignores",0) + 1);
        }
        if (PlayerPrefs.GetInt("Ignores",0) == 2)
        {
            FiredScene.SetActive(true);
        }
        publicdo();
    }

    /// <summary>
    /// Saves csc, clears the item choice and hides case buttons, police buttons and items, then
    /// sets up the mafia case or the next case.
    /// </summary>
    public void publicdo()
    {
        PlayerPrefs.SetInt("csc",csc);
        itemselect = false;
        customerBubble.SetActive(true);
        playerBubble.SetActive(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);
        }
        for (int i = 0; i < pbuttons.Length; i++)
        {
            pbuttons[i].SetActive(false);
        }
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetActive(false);
        }

        if (csc == 11)
        {
            Mafia.SetActive(true);
            // Swapping audioSource here makes Update loop mafiachoiceloop instead of the day's
            // loop.
            audioSource = mafiachoice;
            audioSourceL = mafiachoiceloop;
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
            CustomerName = "Mafia";
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].GetComponent<Image>().sprite = msprites[i];
            }
            Work.SetActive(false);
        }
        else
        {
            NewButton.SetActive(true);
            setscene();
        }

        // Two cases per day: day 1 ends at csc 2, day 3 at csc 6; the scene reloads with the next
        // day's music and scene, unless the fired ending is showing.
        if (PlayerPrefs.GetInt("Day",1)*2 == PlayerPrefs.GetInt("csc",0) && !FiredScene.activeSelf)
        {
            PlayerPrefs.SetInt("Day",PlayerPrefs.GetInt("Day",1) + 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    /// <summary>
    /// Closes the day 4 or 5 visitor by destroying both friend and boss, then brings back the work
    /// area and opening button.
    /// </summary>
    public void ColseFriend()
    {
        Destroy(friend);
        Destroy(Boss);
        Work.SetActive(true);
        NewButton.SetActive(true);
    }

    /// <summary>
    /// Police outcome for the current case: a Report case moves on with no strike; otherwise it
    /// counts like lose, but with no text7 line.
    /// </summary>
    public void police()
    {
        if (cs[csc].Report)
        {
            csc++;
            publicdo();
        }
        else
        {
            csc++;
            if (!cs[csc - 1].ignoreble)
            {
                PlayerPrefs.SetInt("Ignores",PlayerPrefs.GetInt("Ignores",0) + 1);
            }
            if (PlayerPrefs.GetInt("Ignores",0) == 2)
            {
                FiredScene.SetActive(true);
            }
            publicdo();
        }
    }
}
