/*
 * A base for config readers: LoadCfg passes each XmlElement of a node list, in document order, to
 * the subclass's LoadFunc.
 */
using System.Xml;
using UnityEngine;
using System.Security.Cryptography;

public abstract class ConfigCtr
{
    protected delegate void LoadDelegate(XmlElement element);
    protected void LoadCfg(XmlNodeList xmlNodeList)
    {
        foreach (XmlElement item in xmlNodeList)
        {
            LoadFunc(item);
        }
    }
    protected abstract void LoadFunc(XmlElement element);
}
