/*
 * Gives a worker a random look. Start and NewRandomPerson each draw a 0 or 1 for gender and for
 * race. That pair picks one of four head, body and legs sprite-array triples, and each renderer
 * gets a random sprite from its array. The gender also sets isMale on the face Animator. Unlike
 * the customer, there is no width change and no move handling. Start must run before
 * NewRandomPerson, because Start is what fetches faceAnim.
 */
using UnityEngine;

public class WorkerControl : MonoBehaviour {

    Animator anim;

    private int gender;
    private int race;

    /// <summary>
    /// Arrays are named by part, then m or f for the gender branch, then w or b for the race
    /// branch. Each must be non-empty, because Random.Range(0, 0) gives index 0 and an empty array
    /// throws.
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

    public Animator faceAnim;
    public SpriteRenderer facerend;
    public SpriteRenderer headrend;
    public SpriteRenderer bodyrend;
    public SpriteRenderer legsrend;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        // This overwrites any Animator set in the Inspector with the one on facerend, so facerend
        // must be assigned.
        faceAnim = facerend.GetComponent<Animator>();

        // The upper bound is exclusive, so each draw is 0 or 1 with equal odds.
        gender = Random.Range(0, 2);
        race = Random.Range(0, 2);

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

    /// <summary>
    /// Redraws gender, race and all three sprites, but leaves scale alone, so it needs faceAnim set
    /// by Start.
    /// </summary>
    public void NewRandomPerson()
    {
        gender = Random.Range(0, 2);
        race = Random.Range(0, 2);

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
