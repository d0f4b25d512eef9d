/*
 * A task asset whose number list holds its parameters. Deep uses [target depth], Get uses [ore id,
 * amount] and Kill compares two entries. Check tests the player's save data against them. Over
 * repeats the check and, on success, takes the ores and adds both rewards. GetRate returns [goal,
 * progress] for display.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "New Task", menuName = "Task/New Task")]
public class Task : ScriptableObject
{
    public string title;
    [TextArea]
    public string info;
    public string taskInfo;
    //number任务所需数据
    public enum TaskType
    {
        Deep, Get, Kill
    };
    public List<int> number = new List<int>();
    public int coin = 0;//奖励金币
    public int goldCoin = 0;//奖励钻石
    public TaskType taskType;
    public bool Check()
    {
        if (taskType == TaskType.Deep)
        {
            // Passes when maxDeep is at or below number[0], e.g. number[0] = -50 is met once
            // maxDeep reaches -50 or less.
            if (PlayerController.Instance.data.maxDeep <= number[0])
            {
                return true;
            }
        }
        else if (taskType == TaskType.Get)
        {
            PlayerOreData playerOreData = PlayerController.Instance.data.GetOreById(number[0]);
            if (playerOreData != null && playerOreData.num >= number[1])
            {
                return true;
            }
        }
        else if (taskType == TaskType.Kill)
        {
            // Compares two entries of the list itself, not player data.
            if (number[0] <= number[1])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns [goal, progress] for Deep and Get. Kill gives [0, 0] and missing ore [count, 0].
    /// </summary>
    public int[] GetRate()
    {
        int[] rate = new int[2];
        if (taskType == TaskType.Deep)
        {
            rate[0] = number[0];
            rate[1] = PlayerController.Instance.data.maxDeep;
            return rate;
        }
       else if (taskType == TaskType.Get)
        {
            PlayerOreData playerOreData = PlayerController.Instance.data.GetOreById(number[0]);
            rate[0] = number[1];
            if (playerOreData != null)
            {
                rate[1] = playerOreData.num;
                return rate;
            }
        }
        return rate;
    }
    public bool Over()
    {
        // When the check fails, nothing changes and false is returned.
        bool isCheck = Check();
        if (isCheck)
        {
            if (taskType == TaskType.Get)
            {
                PlayerOreData playerOreData = PlayerController.Instance.data.GetOreById(number[0]);
                if (playerOreData != null)
                {
                    // Deducts exactly the required amount; a stack left above zero stays in the
                    // list.
                    playerOreData.num -= number[1];
                    if (playerOreData.num == 0)
                    {
                        PlayerController.Instance.data.ores.Remove(playerOreData);
                    }
                }
            }
            // coin and goldCoin are added as given; zero adds nothing.
            PlayerController.Instance.data.coin += coin;
            PlayerController.Instance.data.goldCoin += goldCoin;

        }
        return isCheck;
    }
}
