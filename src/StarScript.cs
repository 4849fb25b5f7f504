/*
 * A collectible star that counts toward finishing the level when a suitably named collector hits
 * it. A counted hit lowers GameManager's remaining-star count and sets LevelComplete once it
 * reaches zero. It also schedules DeactivateAfterTime for 0.5 s later. With isother set, the
 * colliding object is the one deactivated. Otherwise the star spins and swells to 1.5 times its
 * size in Update, then shrinks until it is disabled. The pink and blue flags restrict which
 * collector names count.
 */
using System;
using UnityEngine;

public class StarScript : MonoBehaviour
{

    /// <summary>
    /// Starts the spin and scale animation in Update; it is set only on paths where isother is
    /// false.
    /// </summary>
    bool RotateIt;
    public bool isother;
    bool isBiggest;
    Vector3 biggestScale;
    public GameObject objtodeactive;

    bool counted;
    public bool timeend;
    float timeTowait = 2f;
    public bool pink, blue;
    void Start()
    {
        // Target scale for the growth phase: a start scale of (1,1,1) gives (1.5,1.5,1.5).
        biggestScale = transform.localScale * 1.5f;
    }
    void Update()
    {

        if (RotateIt == true)
        {

            transform.Rotate(0, 0, 180 * Time.deltaTime);

            if (!isBiggest)
            {
                // A t of deltaTime*3 closes a fraction of the remaining gap each frame (about 5%
                // at 60 fps), so the scale approaches the target without reaching it; the 0.5
                // distance threshold below is what ends growth.
                transform.localScale = Vector3.Lerp(transform.localScale, biggestScale, Time.deltaTime * 3f);

                if (Vector3.Distance(transform.localScale, biggestScale) < 0.5f)
                {
                    isBiggest = true;
                }

            }
            else
            {

                // Keeps shrinking toward zero until DeactivateAfterTime disables the object.
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 3f);
            }
        }
    }
    /// <summary>
    /// Entering a trigger only picks the object to deactivate and may start the animation. It
    /// neither changes the star count nor schedules deactivation.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (isother)
        {
            objtodeactive = other.gameObject;
        }
        else
        {
            RotateIt = true;
            objtodeactive = this.gameObject;
        }


    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Names are matched by substring, so any name containing these words counts. A star
        // counts once, though a collector may touch it again before it is deactivated.
        if (!counted && (other.collider.name.Contains("Collector") || other.collider.name.Contains("Collider")))
        {
            // Pink is checked before blue, so a star with both flags only accepts pink collectors;
            // with neither flag, any matching collector counts.
            if (pink)
            {
                if (other.collider.name.Contains("pink"))
                {
                    // Only the pink branch hides the collector right away.
                    other.gameObject.SetActive(false);
                    GameManager._gameManager.starinlevelcount -= 1;
                counted = true;
                    // The level is complete once every star has counted.
                    if (GameManager._gameManager.starinlevelcount <= 0)
                    {
                        GameManager._gameManager.LevelComplete = true;
                    }
                    // The 0.5 s delay lets the animation play first. objtodeactive is assigned
                    // just after this call but before the invoke fires.
                    Invoke("DeactivateAfterTime", 0.5f);
                    if (isother)
                    {
                        objtodeactive = other.gameObject;
                    }
                    else
                    {
                        RotateIt = true;
                        objtodeactive = this.gameObject;
                    }
                }
            }
            else if (blue)
            {
                if (other.collider.name.Contains("blue"))
                {

                    GameManager._gameManager.starinlevelcount -= 1;
                counted = true;
                    if (GameManager._gameManager.starinlevelcount <= 0)
                    {
                        GameManager._gameManager.LevelComplete = true;
                    }
                    Invoke("DeactivateAfterTime", 0.5f);
                    if (isother)
                    {
                        objtodeactive = other.gameObject;
                    }
                    else
                    {
                        RotateIt = true;
                        objtodeactive = this.gameObject;
                    }
                }
            }
            else
            {


                GameManager._gameManager.starinlevelcount -= 1;
                counted = true;
                if (GameManager._gameManager.starinlevelcount <= 0)
                {
                    GameManager._gameManager.LevelComplete = true;
                }
                Invoke("DeactivateAfterTime", 0.5f);
                if (isother)
                {
                    objtodeactive = other.gameObject;
                }
                else
                {
                    RotateIt = true;
                    objtodeactive = this.gameObject;
                }
            }


        }
    }
    private void DeactivateAfterTime()
    {
        // Disables whatever objtodeactive holds when the delay ends, which a trigger entry in the
        // meantime may have changed.
        objtodeactive.SetActive(false);
    }
}
