// Stand-in for 2D Toolkit's tk2dUIItem: a touchable item. No input system here: a host drives it
// with SimulatePress/SimulateRelease/SimulateClick, which raise the events (down, up, click, release,
// in tk2d's order) and send the click message to sendMessageTarget with the item as argument.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget = null;
    public string SendMessageOnClickMethodName = "";

    public event Action OnDown, OnClick, OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem, OnUpUIItem;

    public void InternalSetIsChildOfAnotherUIItem(bool state) { }

    public bool IsPressed { get; private set; }

    // A disabled item or one on an inactive object takes no touches.
    bool Touchable { get { return enabled && gameObject.activeInHierarchy; } }

    // Host: a finger goes down on the item.
    public void SimulatePress()
    {
        if (!Touchable || IsPressed) return;
        IsPressed = true;
        if (OnDown != null) OnDown();
        if (OnDownUIItem != null) OnDownUIItem(this);
    }

    // Host: the finger lifts; over the item (the default) this is a click.
    public void SimulateRelease(bool overItem = true)
    {
        if (!IsPressed) return;
        IsPressed = false;
        if (OnUpUIItem != null) OnUpUIItem(this);
        if (overItem && Touchable)
        {
            if (OnClick != null) OnClick();
            DoSendMessage(SendMessageOnClickMethodName);
        }
        if (OnRelease != null) OnRelease();
    }

    public void SimulateClick()
    {
        SimulatePress();
        SimulateRelease(true);
    }

    void DoSendMessage(string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.RequireReceiver);
    }
}
