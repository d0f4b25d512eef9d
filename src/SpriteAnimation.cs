/*
 * Loops through a sprite array on the attached SpriteRenderer at a fixed rate.
 */
using UnityEngine;
[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : MonoBehaviour
{
    //精灵渲染器
    private SpriteRenderer mRender;
    //存储图片数据的Sprite数组
    public Sprite[] ActionArray;
    //起始帧为0帧，仅仅用作其他帧数快速显示的查看借鉴图~
    public int NowFrameIndex = 0;
    // 帧率
    public float AnimSpeed = 6f;
    //动画计时器
    private float AnimTimer = 0;
    //动画刷新的间隔时间
    private float AnimTimeInterval;
  

    void Awake()
    {
        mRender = GetComponent<SpriteRenderer>();
        //在awake中初始化
        AnimTimeInterval = 1/AnimSpeed;

        //限制帧值边界
        if (ActionArray.Length > 0)
        {
            if (NowFrameIndex < 0) NowFrameIndex = 0;
            if (NowFrameIndex >= ActionArray.Length) NowFrameIndex = ActionArray.Length - 1;
            mRender.sprite = ActionArray[NowFrameIndex];
        }
    }

    void Update()    
    {
        //没有在数组中添加图片则退出事件
        if (ActionArray.Length == 0)
        {
            return;
        }
        // Subtracting the interval instead of zeroing keeps the leftover time, e.g. 0.2 s elapsed
        // at 6 fps leaves about 0.033 s. At most one frame advances per Update, even after a long
        // frame.
        AnimTimer += Time.deltaTime;
        if (AnimTimer >= AnimTimeInterval)
        {
            AnimTimer -= AnimTimeInterval;
            NowFrameIndex++;
            //取余，不管_nowFrameIndex多大都会形成　0<=_nowFrameIndex<_actionArray.Length
            //动画循环
            NowFrameIndex %= ActionArray.Length;
            mRender.sprite = ActionArray[NowFrameIndex];
        }

    }

 
}
