using UnityEngine;


/// <summary>
/// Relies on the item's OnDown, OnRelease and OnClick events.
/// </summary>
[RequireComponent(typeof(tk2dUIItem))]
/// <summary>
/// 버튼을 일정시간 누르고 있으면 반복적으로 SendMessageOnRepeatMethodName 메시지를 호출하는 스크립트.
/// 받는곳에서는 public void SendMessageOnRepeatMethodName(tk2dUIItem uiItem) 가 있어야한다.
/// </summary>
public class tk2dRepeatButton : MonoBehaviour
{
    private tk2dUIItem uiItem;

    /// <summary>
    /// 반복적으로 나타나게 될 지연 시간
    /// </summary>
    public float time;

    /// <summary>
    /// 반복되는 시간 간격
    /// </summary>
    public float repeatRate = 0.3f;

    /// <summary>
	/// 주기적으로 보내는 메시지.
	/// </summary>
    public string SendMessageOnRepeatMethodName = "";


    void Awake()
    {
        uiItem = GetComponent<tk2dUIItem>();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps handlers from doubling after
        // re-enabling.
        if (uiItem)
        {
            uiItem.OnDown += ButtonDown;
            uiItem.OnRelease += ButtonRelease;
            // A click also sends the message, so a hold sends once per repeat plus once more on
            // click.
            uiItem.OnClick += ButtonClick;
        }
    }

    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnDown -= ButtonDown;
            uiItem.OnRelease -= ButtonRelease;
            uiItem.OnClick -= ButtonClick;
        }
        CancelInvoke("ButtonClick");
    }

    public void ButtonDown()
    {
        // Invoked by name, so renaming ButtonClick stops the repeats. With time left at 0, the
        // first repeat follows the press at once.
        InvokeRepeating("ButtonClick", time, repeatRate);
    }

    public void ButtonRelease()
    {
        // Cancels every pending repeat of ButtonClick.
        CancelInvoke("ButtonClick");
    }

    public void ButtonClick()
    {
        DoSendMessage(SendMessageOnRepeatMethodName);
    }

    void DoSendMessage(string methodName)
    {
        // Sends nothing without a target, with an empty name, or when the target is inactive.
        // RequireReceiver logs an error if no receiver has the method.
        if (uiItem.sendMessageTarget != null && !methodName.IsNullOrEmpty() && uiItem.sendMessageTarget.activeInHierarchy)
        {
            uiItem.sendMessageTarget.SendMessage(methodName, uiItem, SendMessageOptions.RequireReceiver);
        }
    }
}
