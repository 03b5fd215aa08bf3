/*
 * Gives a customer a random look and runs its slide-up move. Start and NewRandomPerson make the
 * same draw. A 0 or 1 for gender and a 0 or 1 for race pick one of four sprite-array triples, and
 * a random width is set on body and legs. The gender also sets the face Animator's isMale flag.
 * PlayMoveAnim or the F key raise the MoveUp bool, and Update lowers it again, so Start must run
 * first to fill anim and faceAnim.
 */
using UnityEngine;

public class CustomerControl : MonoBehaviour {

    /// <summary>
    /// Filled from this GameObject in Start, so PlayMoveAnim and Update throw a
    /// NullReferenceException if they run earlier.
    /// </summary>
    Animator anim;

    private int gender;
    private int race;

    /// <summary>
    /// Each of the twelve arrays must hold at least one sprite, because Random.Range(0, 0) returns
    /// 0 and indexing an empty array throws.
    /// </summary>
    public Sprite[] headmw;
    public Sprite[] bodymw;
    public Sprite[] legsmw;
    public Sprite[] headfw;
    public Sprite[] bodyfw;
    public Sprite[] legsfw;
    public Sprite[] headmb;
    public Sprite[] bodymb;
    public Sprite[] legsmb;
    public Sprite[] headfb;
    public Sprite[] bodyfb;
    public Sprite[] legsfb;

    /// <summary>
    /// Start replaces this with the Animator on facerend, so facerend must be assigned and must
    /// carry an Animator.
    /// </summary>
    public Animator faceAnim;
    public SpriteRenderer facerend;
    public SpriteRenderer headrend;
    public SpriteRenderer bodyrend;
    public SpriteRenderer legsrend;

    /// <summary>
    /// Only x varies, so people get wider but never taller.
    /// </summary>
    private Vector3 fatScale = new Vector3(1, 1, 1); 

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        faceAnim = facerend.GetComponent<Animator>();

        // Integer Random.Range leaves out its maximum, so each value is 0 or 1 with even odds.
        gender = Random.Range(0, 2);
        race = Random.Range(0, 2);

        // Float Random.Range includes both ends, so 1.3 makes body and legs 30% wider and 0.8
        // makes them 20% narrower, while the head keeps its width.
        fatScale = new Vector3(Random.Range(0.8f, 1.3f), 1, 1);

        legsrend.gameObject.transform.localScale = fatScale;
        bodyrend.gameObject.transform.localScale = fatScale;

        if (gender == 0) // Male 
        {
            faceAnim.SetBool("isMale", true);
            if (race == 0) // White
            {
                headrend.sprite = headmw[Random.Range(0, headmw.Length)];
                bodyrend.sprite = bodymw[Random.Range(0, bodymw.Length)];
                legsrend.sprite = legsmw[Random.Range(0, legsmw.Length)];
            }
            else // Black
            {
                headrend.sprite = headmb[Random.Range(0, headmb.Length)];
                bodyrend.sprite = bodymb[Random.Range(0, bodymb.Length)];
                legsrend.sprite = legsmb[Random.Range(0, legsmb.Length)];
            }
        }
        else // Female
        {
            faceAnim.SetBool("isMale", false);
            if (race == 0) // White
            {
                headrend.sprite = headfw[Random.Range(0, headfw.Length)];
                bodyrend.sprite = bodyfw[Random.Range(0, bodyfw.Length)];
                legsrend.sprite = legsfw[Random.Range(0, legsfw.Length)];
            }
            else // Black
            {
                headrend.sprite = headfb[Random.Range(0, headfb.Length)];
                bodyrend.sprite = bodyfb[Random.Range(0, bodyfb.Length)];
                legsrend.sprite = legsfb[Random.Range(0, legsfb.Length)];
            }
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyUp(KeyCode.F))
        {
            anim.SetBool("MoveUp", true);
        }

        // Once layer 0 is in the slideup state, clearing MoveUp makes each raise of the bool lead
        // to one entry into that state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("slideup"))
        {
            anim.SetBool("MoveUp", false);
        }
	
	}

    public void PlayMoveAnim()
    {
        anim.SetBool("MoveUp", true);
    }

    /// <summary>
    /// Repeats Start's draw without fetching components, so it relies on faceAnim already being
    /// set.
    /// </summary>
    public void NewRandomPerson()
    {
        gender = Random.Range(0, 2);
        race = Random.Range(0, 2);

        fatScale = new Vector3(Random.Range(0.8f, 1.3f), 1, 1);

        legsrend.gameObject.transform.localScale = fatScale;
        bodyrend.gameObject.transform.localScale = fatScale;

        if (gender == 0) // Male 
        {
            faceAnim.SetBool("isMale", true);
            if (race == 0) // White
            {
                headrend.sprite = headmw[Random.Range(0, headmw.Length)];
                bodyrend.sprite = bodymw[Random.Range(0, bodymw.Length)];
                legsrend.sprite = legsmw[Random.Range(0, legsmw.Length)];
            }
            else // Black
            {
                headrend.sprite = headmb[Random.Range(0, headmb.Length)];
                bodyrend.sprite = bodymb[Random.Range(0, bodymb.Length)];
                legsrend.sprite = legsmb[Random.Range(0, legsmb.Length)];
            }
        }
        else // Female
        {
            faceAnim.SetBool("isMale", false);
            if (race == 0) // White
            {
                headrend.sprite = headfw[Random.Range(0, headfw.Length)];
                bodyrend.sprite = bodyfw[Random.Range(0, bodyfw.Length)];
                legsrend.sprite = legsfw[Random.Range(0, legsfw.Length)];
            }
            else // Black
            {
                headrend.sprite = headfb[Random.Range(0, headfb.Length)];
                bodyrend.sprite = bodyfb[Random.Range(0, bodyfb.Length)];
                legsrend.sprite = legsfb[Random.Range(0, legsfb.Length)];
            }
        }
    }
}
