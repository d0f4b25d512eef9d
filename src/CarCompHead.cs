/*
 * Plays the car head animation only while the player reports IsWork. Start and stop are detected
 * as edges against its own Working flag, so the animator is touched only on transitions.
 */
using UnityEngine;

public class CarCompHead : MonoBehaviour
{
    public bool reset = true;
    private bool Working = false;
    private Sprite startSprite;
    private SpriteRenderer spriteRenderer;
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        startSprite = spriteRenderer.sprite;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        var aWork = PlayerController.Instance.IsWork;

        if (aWork && !Working)
        {
            Working = true;
            animator.enabled = true;
            animator.Play("CarHead", 0, 0);
            animator.Update(0);
        }
        else if (!aWork && Working)
        {
            Working = false;
            animator.Play("CarHead", 0, 0);
            animator.Update(0);
            // Rewinding to frame zero and evaluating before disabling freezes the animator on its
            // first frame; with reset set, the sprite then goes back to the one captured in Start.
            animator.enabled = false;

            if (reset)
            {
                spriteRenderer.sprite = startSprite;
            }
        }
    }
}
