using UnityEngine;

public class CarCompFoot : MonoBehaviour
{
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The foot animation pauses only when horizontal velocity is exactly zero.
        if (PlayerController.Instance.rBody.velocity.x == 0)
        {
            animator.speed = 0;
        }
        else
        {
            animator.speed = 1f;
        }
    }
}
