using UnityEngine;
using UnityEngine.UI;

public class TaskUIItem : CheckItemBase
{
    public Text title;
    public int index;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Lets the manager change the selection and the shown details.
    /// </summary>
    public void OnClick()
    {
        TaskManeger.Instance.SetChecked(this);
      
    }
}
