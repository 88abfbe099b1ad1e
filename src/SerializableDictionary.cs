/*
 * A Dictionary that implements IXmlSerializable. WriteXml writes each pair as a
 * SerializableDictionary element wrapping key and value elements, each serialized with an
 * XmlSerializer for its own type. ReadXml reads that same layout and adds the pairs back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

[Serializable]
public class SerializableDictionary<TKey, TValue>: Dictionary<TKey, TValue>, IXmlSerializable
{
    public SerializableDictionary()
    {
    }

    public void WriteXml(XmlWriter write)
    {
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
        foreach (KeyValuePair<TKey, TValue> keyValue in this)
        {
            write.WriteStartElement("SerializableDictionary");

            write.WriteStartElement("key");
            keySerializer.Serialize(write, keyValue.Key);
            write.WriteEndElement();

            write.WriteStartElement("value");
            valueSerializer.Serialize(write, keyValue.Value);
            write.WriteEndElement();

            write.WriteEndElement();
        }
    }

    public void ReadXml(XmlReader reader)
    {
        // Steps past the enclosing start element to the first pair; an empty element holds none.
        bool isEmpty = reader.IsEmptyElement;
        reader.Read();
        if (isEmpty) return;
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));
        // Loops until the enclosing element's closing tag. MoveToContent skips whitespace between
        // pairs, so this check sees either the next pair or the end tag.
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("SerializableDictionary");

            reader.ReadStartElement("key");
            TKey key = (TKey)keySerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadStartElement("value");
            TValue value = (TValue)valueSerializer.Deserialize(reader);
            reader.ReadEndElement();

            reader.ReadEndElement();

            // Add throws ArgumentException on a key repeated in the input or already present
            // before reading.
            this.Add(key, value);
            reader.MoveToContent();
        }
        // Consumes the enclosing end tag so the caller's reader sits past this dictionary.
        reader.ReadEndElement();
    }

    public XmlSchema GetSchema()
    {
        return null;
    }
}
