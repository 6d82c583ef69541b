using UnityEngine;

/// <summary>
/// The "+gold" text at the runway's end; it goes back to the pool after a second
/// </summary>
public class AddGoldPrompt : MonoBehaviour
{
    public UILabel lblText;

    private float showTime;

    private void Awake()
    {
        lblText = transform.Find("lblText").GetComponent<UILabel>();
    }

    private void Update()
    {
        showTime += Time.deltaTime;
        if (showTime >= 1f)
        {
            showTime = 0f;
            gameObject.SetActive(false);
        }
    }
}
