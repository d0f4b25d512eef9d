using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Floating pickup label: icon plus count.
/// </summary>
public class GetOre : MonoBehaviour
{
    public Image spriteRenderer;
    public Text count;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(Sprite sprite, int num = 1)
    {
        spriteRenderer.sprite = sprite;
        string numText = num.ToString();
        // Positive counts get a "+" and turn green; zero and negative keep the prefab colour.
        if (num > 0)
        {
            numText = "+" + numText;
            count.color = Color.green;
        }
        count.text = numText;
    }
    public void Remove()
    {
        // Destroyed 1.5 seconds later so the label stays readable.
        Destroy(gameObject, 1.5f);
    }

}
