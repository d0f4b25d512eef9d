/*
 * Loads a scene asynchronously with activation held back, and moves a slider and percentage text
 * up one point per frame toward the loader's progress, so the display never jumps. Once the loader
 * reaches 0.9, the display counts on to 100 before activation is allowed. Passing 90 once shows
 * planeTo and fades its image to full alpha over 0.5 s with DOTween.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScenes : MonoBehaviour
{
    /// <summary>
    /// 使用滑动条控制
    /// </summary>
    public Slider m_Slider;
    /// <summary>
    /// 使用文本控制度加载的百分比
    /// </summary>
    public Text m_Text;

    public GameObject planeTo;
    bool isTo = false;
    // Use this for initialization
    void Start()
    {
    }

    public void Load(string loadingName)
    {
        StartCoroutine(StartLoading(loadingName));
    }

    IEnumerator StartLoading(string loadingName)
    {
        int displayProgress = 0;
        int toProgress = 0;
        //异步读取场景。
        AsyncOperation op = SceneManager.LoadSceneAsync(loadingName);
        //阻止当加载完成自动切换
        op.allowSceneActivation = false;
        // Unity's progress stops at 0.9 while activation is held, so this loop ends there.
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            // Example: progress 0.45 sets the target to 45 and the display climbs to it one point
            // per frame.
            while (displayProgress < toProgress)
            {
                SetLoadingPercentage(++displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        toProgress = 100;
        while (displayProgress < toProgress)
        {
            SetLoadingPercentage(++displayProgress);
            yield return new WaitForEndOfFrame();
        }
        // Activation is released only once the display reaches 100.
        op.allowSceneActivation = true;

    }

    public void SetLoadingPercentage(int DisplayProgress)
    {
        // isTo makes WaitTo run once, on the first value above 90.
        if (!isTo && DisplayProgress > 90)
        {
            WaitTo();
            isTo = true;
        }
        m_Slider.value = DisplayProgress * 0.01f;
        m_Text.text = DisplayProgress.ToString() + "%";
    }

    public void WaitTo()
    {
        planeTo.SetActive(true);
        var img = planeTo.GetComponent<Image>();
        Color c = img.color;
        c.a = 1;
        img.DOColor(c, 0.5f);
    }
}
