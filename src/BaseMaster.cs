/*
 * Drives an enemy unit. Each frame OnAtk checks whether the player or the base point lies within
 * atkRadius; if so the unit stops and Fire shoots a bullet every fireSpeed seconds at the nearer
 * of the two, otherwise it walks along x toward the base, or, when follow is set, toward that
 * object while it is within followRadius. The isFire and IsMove flags set in Update decide what
 * FixedUpdate does to the velocity. BeAtk lowers life, knocks the body back, flashes it red and
 * destroys the unit at zero life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseMaster : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public GameObject diePrb;
    public double life = 100;
    public double maxLife = 100;
    public float atkRadius = 0.5f;
    public float runSpeed;
    public float fireSpeed;
    /// <summary>
    /// Sign of the walk, -1 or 1, also used as the x scale to mirror the sprite; with a follow
    /// object it is refreshed only by the coroutine every 0.5 s.
    /// </summary>
    float direction = 1;

    public Rigidbody2D rBody;
    public Animator animator;
    public float followRadius = 1;
    /// <summary>
    /// 血条
    /// </summary>
    public RectTransform canvasRectTransform;

    public Slider slider;
    public Text lifeInfo;

    public GameObject follow;
    private Vector2 followSpeed = Vector2.zero;

    public float atk =1;

    public float beAtkForce =400;
    public bool isFollow = false;

    Coroutine followCoroutine = null;
    void Start()
    {
        // Starts at full health whatever life was set to.
        life = maxLife;
        if (follow!=null)
        {
            // The direction coroutine starts only here, so follow must be assigned before Start
            // for direction to track it.
            followCoroutine = StartCoroutine(_FollowMuBiaoSpeed());

        }
        Move();


        SetLifeInfo();
    }
  
    
    public void SetLifeInfo()
    {
        if (lifeInfo != null)
        {
            // Both values are rounded up, e.g. life 37.2 of 100 shows 38/100.
            lifeInfo.text = Mathf.Ceil((float)life)+"/"+ Mathf.Ceil((float)maxLife) ;
        }
        if (slider != null)
        {
            // The slider takes the fraction of life left, e.g. 50 of 200 gives 0.25.
            slider.value = ((float)(this.life/this.maxLife));
        }
    }
    void Update()
    {
        // OnAtk runs first so Fire and FindMuBiao see this frame's isFire.
        OnAtk();
        Fire();
        FindMuBiao();
        if (canvasRectTransform!=null)
        {
            Vector3 localScale = canvasRectTransform.localScale;
            // Keeps the canvas's own x magnitude but gives it the enemy's facing sign, e.g. canvas
            // 0.01 and enemy -1 give -0.01.
            localScale.x = transform.localScale.x * Mathf.Abs(localScale.x);
            canvasRectTransform.localScale = localScale;  
        }
    }

    void FixedUpdate()
    {

        if (follow==null)
        {
            if (IsMove)
            {               
              // The walking direction, -1 or 1, toward the base's x; it also mirrors the sprite.
              direction = transform.position.x - HartBuild.Instance.GetHartPoint().x > 0 ? -1 :1;
             rBody.velocity = new Vector2(direction,0)*runSpeed;
             transform.localScale = new Vector3(direction, 1, 1);
            }
            else
            {              
                // Stands still while firing, since OnAtk cleared IsMove.
                rBody.velocity = Vector2.zero;
            }
        }
        else
        {
            FollowMuBiao();
        }

    }
    /// <summary>
    /// Moves along direction at runSpeed while FindMuBiao has set isFollow, otherwise halts.
    /// </summary>
    public void FollowMuBiao()
    {
        if (isFollow)
        {
            rBody.velocity = new Vector2(direction, 0) * runSpeed;
            transform.localScale = new Vector3(direction, 1, 1) ;
        }
        else
        {
            rBody.velocity = Vector2.zero;
        }
    }
    IEnumerator _FollowMuBiaoSpeed()
    {
        while (true)
        {

            yield return new WaitForSeconds(0.5f);
            // Example: own x 3, follow x 5 gives 3 - 5 < 0, so 1, moving right.
            direction = this.transform.position.x - follow.transform.position.x > 0 ? -1 : 1;
        }
    }

    bool isFire = false;
    bool IsMove = false;

    /// <summary>
    /// 寻找跟随目标
    /// </summary>
    public void FindMuBiao()
    {
        if (follow==null)
        {
            return;
        }
        // Following needs the target closer than followRadius and no firing; beyond that radius
        // the unit halts instead of closing in.
        if ((Vector2.Distance(transform.position,follow.transform.position) < followRadius) && (!isFire))
        {
            //跟随的目标
            isFollow = true;
            IsMove = true;
        }else
        {
            isFollow =false;

            IsMove = false;
        }
        animator.SetBool("run", IsMove);
    }

    private void OnAtk()
    {
        // Acts only on a change: entering range stops the unit once, leaving range sets it moving
        // again.
        bool isDistance = IsDistance();
        if (isDistance && !isFire)
        {
            isFire = true;
            Stop();
            //攻击
        }
        else if (!isDistance && isFire)
        {
            isFire = false;
            Move();
        }
    }

    private bool IsDistance()
    {
        return getMuBiao() != null; 
    }


    GameObject getMuBiao()
    {
        // Whenever either is within atkRadius the nearer one is returned, so the result is always
        // in range; ties go to the base, e.g. radius 0.5 with both at 0.4 returns hart. Null when
        // both are farther.
        float playerDistance = Vector2.Distance(transform.position, PlayerController.Instance.transform.position);
        float hartDistance = Vector2.Distance(transform.position, HartBuild.Instance.GetHartPoint());
        if (playerDistance <= atkRadius || hartDistance <= atkRadius) 
        {
            if (playerDistance < hartDistance)
            {
                return PlayerController.Instance.gameObject;
            }
            else
            {
                return HartBuild.Instance.hart;
            }
        }
       return null;
    }

    public BulletItem bullet;
    float fireTime = 0;

    /// <summary>
    /// 攻击发射
    /// </summary>
    public virtual void Fire()
    {
        if (!isFire)
        {
            return;
        }
        // fireTime grows only while firing and is not cleared when firing stops, so leftover time
        // carries into the next burst; fireSpeed 1 gives one shot per second.
        fireTime += Time.deltaTime;
        if (fireTime< fireSpeed)
        {
            return;
        }
        fireTime = 0;
        CreateBullet();
    }

    public virtual void CreateBullet()
    {
        BulletItem _bullet= GameObject.Instantiate(bullet);
        // Fire only gets here on a frame where OnAtk found a target, so the target read here, and
        // used for facing below, is non-null.
        _bullet.muBiao = getMuBiao();
        _bullet.atk = atk;
        // false keeps the prefab's local position, so the bullet is placed relative to the enemy.
        _bullet.transform.SetParent(transform, false);
        // Turns the enemy toward the target: 1 if it is to the right, else -1.
        transform.localScale = new Vector3((_bullet.muBiao.transform.position.x - transform.position.x > 0) ? 1 : -1, 1, 1);
    }

    private void Move()
    {
        IsMove = true;
        
        animator.SetBool("run", IsMove);
    }

    private void Stop()
    {
        IsMove = false;
        animator.SetBool("run", IsMove);
    }

    IEnumerator ResetColor()
    {
        yield return new WaitForSeconds(0.2f);

        spriteRenderer.color = Color.white;
    }
    /// <summary>
    /// 被攻击
    /// </summary>
    public void BeAtk(double atk)
    {
        // A dead enemy takes no more hits before it is destroyed, so it dies once.
        if (life <= 0)
        {
            return;
        }
        life -= atk;
        spriteRenderer.color = Color.red;
        
        SetLifeInfo();

        rBody.velocity = Vector2.zero;
        // Knockback pushes against the facing at half strength and upward at full, e.g. facing 1
        // with beAtkForce 400 gives (-200, 400).
        rBody.AddForce(new Vector2(-(transform.localScale.x)*beAtkForce/2, beAtkForce));
        if (life <= 0)
        {
            DieAni();
            Destroy(this.gameObject);
        }
        if (rColor != null)
        {
            // Restarting the timer makes the red flash last 0.2 s after the latest hit.
            StopCoroutine(rColor);
        }
        rColor = StartCoroutine(ResetColor());
    }

    public void BeAtk()
    {
        this.BeAtk(PlayerController.Instance.data.GetAtk());
    }
    Coroutine rColor;
    /// <summary>
    /// The death prefab gets no parent, so it stays after this object is destroyed.
    /// </summary>
    public virtual void DieAni()
    {
        if (diePrb != null)
        {
            GameObject.Instantiate(diePrb,transform.position,Quaternion.identity);
        }

        
    }
}
