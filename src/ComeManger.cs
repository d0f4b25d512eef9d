/*
 * Drives the title screen. Start makes sure the save folder exists and disables the continue
 * button when the player's save file is absent. NewGame asks before wiping an existing save, and
 * NextGame warns about old saves before loading the game scene. Model spawns a dialog from the
 * uIModel prefab under this object.
 */
using System.IO;


using UnityEngine;
using UnityEngine.UI;

public class ComeManger : MonoBehaviour
{
    public LoadScenes loadScenePrb;
    public Button newButton;
    public Button nextButton;

    public UIModel uIModel;
    // Start is called before the first frame update
    void Start()
    {
        JsonUtil.instance.Init();
        Directory.CreateDirectory(JsonUtil.instance.persistentDataPath);
        if (!JsonUtil.instance.isFile(PlayerController.GetInstance().dataPath))
        {
            nextButton.interactable = false;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 初始化游戏
    /// </summary>
    public void NewGame()
    {

        // The dialog only appears when a save exists; without one, the new game starts at once.
        if (JsonUtil.instance.isFile(PlayerController.GetInstance().dataPath))
        {
            Model(new ModelInfo
            {
                text = "新游戏会覆盖原来的存档，请确认是否继续！",
                yesText = "继续",
                noText = "取消",
                YesAction = _NewGame,
            });
        }
        else
        {
            _NewGame();
        }

    }
    /// <summary>
    /// 文本框
    /// </summary>
    /// <param name="options"></param>
    /// <returns></returns>
    public UIModel Model(ModelInfo options)
    {

        // The copy is parented without keeping its world position and its scale is reset to one,
        // so it takes this object's layout.
        var model = Instantiate(uIModel);
        model.info = options;
        model.transform.SetParent(transform, false);
        model.transform.localScale = Vector3.one;
        return model;

    }

    void _NewGame()
    {
        // Deletes the whole save folder, not just the player file, and recreates it empty before
        // the game scene loads.
        Directory.Delete(JsonUtil.instance.persistentDataPath, true);
        Directory.CreateDirectory(JsonUtil.instance.persistentDataPath);
        Instantiate(loadScenePrb).Load("GameScene");


    }
    /// <summary>
    /// 继续上一次游戏
    /// </summary>
    public void NextGame()
    {

        var data = JsonUtil.instance.Load<PlayerData>(PlayerController.Instance.dataPath);

        // Saves with version 1 or lower get a warning; its yes button still loads the game scene.
        if (data.version <= 1)
        {
            Model(new ModelInfo
            {
                text = "请开始新的游戏，原来的存档数据可能会导致游戏进程混乱，新版更有趣哦！！",
                yesText = "依旧继续",
                noText = "去开始新游戏",
                YesAction = () =>
                {
                    Instantiate(loadScenePrb).Load("GameScene");
                },
            });
        }
        else
        {
            Instantiate(loadScenePrb).Load("GameScene");
        }



    }

}
