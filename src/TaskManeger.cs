/*
 * Task list screen: shows every task up to the player's active one and a detail view for the
 * selected task. The active index lives in PlayerController's save data, so this class only reads
 * it and advances it when a reward is claimed. Item clicks go through TaskUIItem to SetChecked,
 * which moves the highlight and refreshes the details. GetAward applies the active task's reward
 * through Task.Over and then rebuilds the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskManeger : MonoBehaviour
{
    public TaskUIItem item;
    public GameObject itemGroup;

    public static TaskManeger Instance;
    public List<Task> tasks = new List<Task>();
 
    public Text statusText;
    public Button submit;
    public Text info;
    public Text info2;
    public Text info3;
    public Text award;

    public TaskUIItem activeItem;

    public int activeTaskIndex
    {
        get { return PlayerController.Instance.data.activeTaskIndex; }
    }
    private void Awake()
    {
        // Set in Awake so TaskUIItem clicks can reach this instance; the last instance to wake
        // wins.
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        InitList();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public Task GetActiveTask()
    {
        // The active index must stay below tasks.Count.
        return tasks[activeTaskIndex];
    }
    private void OnEnable()
    {
        // Start and OnEnable both rebuild on first activation, so the list is built twice then.
        InitList();
    }

    public void InitList()
    {
        for (int i = 0; i < itemGroup.transform.childCount; i++)
        {
            Destroy(itemGroup.transform.GetChild(i).gameObject);
        }

        // Inclusive bound: finished tasks plus the current one, and the current one starts
        // highlighted.
        for (int i = 0; i <= activeTaskIndex; i++)
        {
            TaskUIItem data = Instantiate(item);
            Task task = tasks[i];
            data.title.text = task.title;
            data.index = i;
            data.transform.SetParent(itemGroup.transform,false);
            if (i == activeTaskIndex)
            {
                activeItem = data;
                activeItem.SetChecked(true);
            }
           
        }
        SetViewInfo(activeTaskIndex);
    }
    public void SetViewInfo(int index)
    {
        // Both are hidden first so each branch below shows only what applies.
        submit.gameObject.SetActive(false);
        statusText.gameObject.SetActive(false);
        //设置详情
        Task task = tasks[index];
        info.text = task.info;
        info2.text = "目标：" + task.taskInfo;
        award.text = "奖励：";
        // With coin 100 and goldCoin 5, the text reads "奖励：100能量值+5金币"; with neither, only "奖励："
        // remains.
        if (task.coin > 0) award.text += task.coin + "能量值";
        if (task.coin > 0 && task.goldCoin > 0) award.text += "+";
        if (task.goldCoin > 0) award.text += task.goldCoin + "金币";
        bool isOver = true;
        if (index < activeTaskIndex)
        {
            statusText.text = "已完成";
            statusText.gameObject.SetActive(true);
        }
        else if(task.Check())
        {
            // The final task is never advanced past, so once it passes it shows as done instead of
            // offering submit.
            if (index == tasks.Count-1)
            {
                statusText.text = "已完成";
                statusText.gameObject.SetActive(true);
            }
            else
            {
                submit.gameObject.SetActive(true);
            }
        }
        else
        {
            isOver = false;
            statusText.text = "未完成";
            statusText.gameObject.SetActive(true);
        }
        if (!isOver)
        {
            int[] rate = task.GetRate();
            // Shows progress over goal, e.g. "进度：3/10", from GetRate's [goal, progress].
            info3.text = "进度：" + rate[1] + "/" + rate[0];
            statusText.color = Color.red;
        }
        else
        {
            statusText.color = Color.green;
        }
        info3.gameObject.SetActive(!isOver);
    }
    public void UpdateList()
    {
        InitList();
    }
    public void GetAward()
    {

        if (GetActiveTask().Over())
        {
            UIManager.Instance.Tips(new TipsInfo() {text="完成任务" });
            // The index stops at the last task, which then stays active and displays as done.
            if (activeTaskIndex < tasks.Count - 1)
            {
                PlayerController.Instance.data.activeTaskIndex++;
            }
            UpdateList();
        }

    }
    public void SetChecked(TaskUIItem item)
    {
        if (activeItem != item)
        {
            if (activeItem != null)
            {
                activeItem.SetChecked(false);
            }
            activeItem = item;
            activeItem.SetChecked(true);
            
        }
        // Details refresh even when the same item is clicked again.
        SetViewInfo(item.index);
    }
}
