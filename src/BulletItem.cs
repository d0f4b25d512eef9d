/*
 * Projectile that flies toward muBiao and, if follow is set, re-aims at it every physics step. It
 * damages the player or the HartBuild on contact. It removes itself on those hits, on touching
 * ground, or after five seconds. A helper builds a jagged, lightning-style polyline for a
 * LineRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletItem : MonoBehaviour
{
    public float speed = 3;
    public float atk = 1;
    public bool follow = false;

    public GameObject muBiao;
    public LineRenderer lineRenderer = null;
    private Rigidbody2D rigidbody2d = null;


    void Start()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();

        Init();
    }

    /// <summary>
    /// Aims once on spawn; derived bullets can override Init and Follow to change this.
    /// </summary>
    public virtual void Init()
    {
        Follow();

        Destroy(gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (follow)
        {
            Follow();
        }
    }

    public virtual void Follow()
    {
        Vector2 dir = muBiao.transform.position - transform.position;
        // Velocity is set directly, so the bullet moves at a constant speed whatever the distance;
        // muBiao must be assigned before Start runs.
        rigidbody2d.velocity = dir.normalized * speed;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            PlayerController.Instance.SetLife(-atk);
            PlayerController.Instance.Impulse();

            Destroy(gameObject, 0.01f);
            return;
        }

        if (col.gameObject.tag == "HartBuild")
        {
            HartBuild.Instance.SetLife(-atk);
            // Once the heart's life in the player data is at or below zero, the player also
            // receives a huge negative life change, so losing the heart costs the player too.
            if (PlayerController.Instance.data.hartLife <= 0)
            {
                PlayerController.Instance.SetLife(-9999999);
            }

            Destroy(gameObject, 0.01f);
            return;
        }

        if (col.gameObject.tag == "Ground")
        {
            Destroy(gameObject, 0.01f);
        }
    }

    //画闪电
    void InitLine(LineRenderer line, Vector3 start, Vector3 end, float msLength)
    {
        if (msLength <= 0f)
        {
            return;
        }

        List<Vector3> point = new List<Vector3>();

        //转折点
        //加入第一个点
        point.Add(start);

        // The step length is randomized to between half and 2.5 times the request; for example, 2
        // gives a step between 1 and 5.
        msLength = Random.Range(msLength * 0.5f, msLength * 2.5f);
        //生成中间点
        Vector3 calPoint = start;
        //第一个起点到终点
        //如果距离足够大 加入转折点
        while (Vector3.Distance(calPoint, end) >= msLength)
        {
            //每次循环加入一个点(calPoint),point总数增加1 ,calPoint 总是保存当前的末尾点
            //计算出方向单位向量 乘以 断距 再加上一个向量
            var temp = ((end - calPoint).normalized) * msLength;
            //计算出实际端点
            calPoint = calPoint + temp;
            //加上一个随即偏移量
            calPoint += RandomOffset(msLength * 2f / 3f);
            //形成一个折点
            point.Add(calPoint);
        }

        //最后加入终点
        point.Add(end);
        Vector3[] v = point.ToArray();
        line.positionCount = v.Length;
        line.SetPositions(v);
    }

    //偏移量计算
    Vector3 RandomOffset(float maxOffset)
    {
        return new Vector3(Random.Range(-maxOffset, maxOffset), Random.Range(-maxOffset, maxOffset), Random.Range(-maxOffset, maxOffset));
    }
}
