/*
 * Animates the car tail while the player's rigidbody has any horizontal velocity. It switches only
 * on the moving and stopped edges, which it tracks with Working.
 */
using UnityEngine;

public class CarCompTail : MonoBehaviour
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
        var velocityX = PlayerController.Instance.rBody.velocity.x;

        // The comparison with zero is exact, so any nonzero x speed, however small, counts as
        // moving.
        if (velocityX != 0 && !Working)
        {
            Working = true;
            animator.enabled = true;
            animator.Play("CarHead", 0, 0);
            animator.Update(0);
        }
        else if (velocityX == 0 && Working)
        {
            Working = false;
            animator.Play("CarHead", 0, 0);
            animator.Update(0);
            // Rewound to the first frame, applied, then disabled, so the tail holds a still pose;
            // reset also restores the original sprite.
            animator.enabled = false;

            if (reset)
            {
                spriteRenderer.sprite = startSprite;
            }
        }
    }
}
