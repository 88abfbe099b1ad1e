/*
 * A singleton string-keyed message bus. ReceiveMessage adds a handler to a type's multicast
 * delegate, and SendMessage calls every handler with the argument array. The removal methods
 * detach one handler, all handlers of a type, or every type. KS_MsgData wraps a single read-only
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void DelMessageDelivery(params object[] msg);
public class KS_MsgCenter : Singleton<KS_MsgCenter> {

    // 游戏消息字典，使用回调代理类型
    private Dictionary<string, DelMessageDelivery> _dicMessages = new Dictionary<string, DelMessageDelivery>();

    /// <summary>
    /// 移除某个类型的某个回调
    /// </summary>
    /// <param name="msgType">Message type.</param>
    /// <param name="handler">Delegate.</param>
    public void RemoveMessage(string msgType, DelMessageDelivery handler)
    {
        if (_dicMessages.ContainsKey(msgType))
        {
            // Removing the last handler leaves the key mapped to null. Later sends then find the
            // key, skip the call and do not log the type as unknown.
            _dicMessages[msgType] -= handler;
        }
    }

    /// <summary>
    /// 移除某个种类的所有消息
    /// </summary>
    /// <param name="msgType">Message type.</param>
    public void RemoveMessage(string msgType)
    {
        if (_dicMessages.ContainsKey(msgType))
        {
            _dicMessages[msgType] = null;
        }
    }

    /// <summary>
    /// 移除所有消息类型
    /// </summary>
    public void ClearAllMessage()
    {
        if (_dicMessages != null)
        {
            _dicMessages.Clear();
        }
    }

    /// <summary>
    /// 发送某种类型的消息
    /// </summary>
    /// <param name="msgType">Message type.</param>
    /// <param name="msg">Message.</param>
    public void SendMessage(string msgType, params object[] msg)
    {
        DelMessageDelivery messageDeliver;
        // Only types never registered, or wiped by ClearAllMessage, reach the unknown-type log; a
        // registered type with no handlers stays silent.
        if (_dicMessages.TryGetValue(msgType, out messageDeliver))
        {
            if (messageDeliver != null)
            {
                messageDeliver(msg);
            }
        }
        else
        {
            Debug.Log("未知的消息类型:" + msgType);
        }
    }

    /// <summary>
    /// 添加接受某种类型消息的程序
    /// </summary>
    /// <param name="msgType">Message type.</param>
    /// <param name="handler">Delegate.</param>
    public void ReceiveMessage(string msgType, DelMessageDelivery handler)
    {
        if (!_dicMessages.ContainsKey(msgType))
        {
            // Adds a null entry first so += has a key to combine onto. Registering the same
            // handler twice makes it run twice per send.
            _dicMessages.Add(msgType, null);
        }
        _dicMessages[msgType] += handler;
    }
}

public class KS_MsgData
{
    public object Data { get; }
    public KS_MsgData(object value)
    {
        this.Data = value;
    }
}
