/*
 * Describes one effect by id, effect name, parent node name, and a local position and rotation,
 * and converts lists of these to and from XML. XmlToEquipmentEffectList walks an
 * ArrayOfEquipmentEffect root and has each new instance fill itself from attributes via ReadXml.
 * EquipmentEffectListToXml does the reverse through WriteXml. Vectors travel as comma-separated
 * invariant-culture text, written by WriteXml and parsed by PaseVector3, so both sides must keep
 * the same three-part format.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;
using UnityEngine;
public class EquipmentEffect
{
    public static string FbxConfigPrefix = "equipmenteffect_";

    #region
    int equipmentId;
    /// <summary>
    /// Fbx资源Id
    /// </summary>
    public int EquipmentId
    {
        get { return equipmentId; }
        set { equipmentId = value; }
    }
    string effectName;
    /// <summary>
    /// 特效Fbx名称
    /// </summary>
    public string EffectName
    {
        get { return effectName; }
        set { effectName = value; }
    }
    string containerName;
    /// <summary>
    /// 父节点名称
    /// </summary>
    public string ContainerName
    {
        get { return containerName; }
        set { containerName = value; }
    }
    Vector3 localPosition;
    /// <summary>
    /// 相对父节点位置
    /// </summary>
    public Vector3 LocalPosition
    {
        get { return localPosition; }
        set { localPosition = value; }
    }
    Vector3 localAngle;
    /// <summary>
    /// 相对父节点旋转
    /// </summary>
    public Vector3 LocalAngle
    {
        get { return localAngle; }
        set { localAngle = value; }
    }
    #endregion

    #region
    /// <summary>
    /// Xml转集合
    /// </summary>
    /// <param name="xml">xml内容</param>
    /// <returns></returns>
    public static List<EquipmentEffect> XmlToEquipmentEffectList(string xml)
    {
        // Trimming lets text with leading whitespace before the XML declaration still parse. The
        // root must be ArrayOfEquipmentEffect, or ReadStartElement throws.
        StringReader stringReader = new StringReader(xml.Trim());
        //将TextReader的输出流创建成XmlReader。
        XmlReader reader = XmlReader.Create(stringReader);
        //检索元素的开始标记。
        reader.ReadStartElement("ArrayOfEquipmentEffect");
        List<EquipmentEffect> list = new List<EquipmentEffect>();//记录集合
        //检索元素的开始标记
        bool found = reader.IsStartElement("EquipmentEffect") || (reader.IsStartElement() && reader.ReadToNextSibling("EquipmentEffect"));
        while (found)
        {
            EquipmentEffect equipmentEffect = new EquipmentEffect();//实体对象
            // ReadXml only reads attributes and leaves the reader on this element;
            // ReadToNextSibling below is what moves past it.
            equipmentEffect.ReadXml(reader);
            list.Add(equipmentEffect);
            found = reader.ReadToNextSibling("EquipmentEffect");
        }
        //检索元素的结束标记。
        reader.ReadEndElement();
        reader.Close();
        return list;
    }
    public static string EquipmentEffectListToXml(List<EquipmentEffect> equipmentEffectList)
    {
        StringBuilder sb = new StringBuilder();
        StringWriter sw = new StringWriter(sb);
        XmlWriterSettings setting = new XmlWriterSettings();
        setting.Encoding = Encoding.UTF8;
        setting.Indent = true;

        XmlWriter writer = XmlWriter.Create(sw, setting);
        writer.WriteStartElement("ArrayOfEquipmentEffect");

        foreach (EquipmentEffect equipmentEffect in equipmentEffectList)
        {
            writer.WriteStartElement("EquipmentEffect");
            equipmentEffect.WriteXml(writer);
            writer.WriteEndElement();
        }

        writer.WriteEndElement();
        // Close flushes the writer's buffered output into sb, so it must run before sb.ToString.
        writer.Close();
        return sb.ToString();
    }
    #endregion

    /// <summary>
    /// 生成Demo集合对象
    /// </summary>
    /// <returns></returns>
    public static List<EquipmentEffect> SampleList()
    {
        List<EquipmentEffect> sampleList = new List<EquipmentEffect>();
        // Builds six entries with ids 1 to 6, each using QH5 under Bip01 R Hand with rotation
        // (90,0,0); index 1 (id 2) is then switched to FSMagic under Bip01 L Hand.
        for (int i = 0; i < 6; i++)
        {
            EquipmentEffect equipmentEffect = new EquipmentEffect();
            equipmentEffect.equipmentId = i + 1;
            equipmentEffect.containerName = "Bip01 R Hand";
            equipmentEffect.effectName = "QH5";
            equipmentEffect.LocalPosition = new Vector3(0, 0, 0);
            equipmentEffect.LocalAngle = new Vector3(90, 0, 0);
            sampleList.Add(equipmentEffect);
        }

        sampleList[1].effectName = "FSMagic";
        sampleList[1].containerName = "Bip01 L Hand";

        return sampleList;
    }

    /// <summary>
    /// 通过读入文件获取集合对象
    /// </summary>
    /// <param name="filePath">文件路径</param>
    /// <returns></returns>
    public static List<EquipmentEffect> CreateEquipmentEffectListFromFile(string filePath)
    {
        //filePath可以是文件路径和文件名，Encoding是例如UTF8等编码方式
        string xml = System.IO.File.ReadAllText(filePath, System.Text.Encoding.UTF8);
        List<EquipmentEffect> list = EquipmentEffect.XmlToEquipmentEffectList(xml);
        return list;
    }

    /// <summary>
    /// The output uses the root and attribute layout that XmlToEquipmentEffectList expects, so it
    /// can be read back.
    /// </summary>
    public static string SampleListXML()
    {
        List<EquipmentEffect> list = SampleList();
        string xml = EquipmentEffectListToXml(list);
        return xml;
    }

    public XmlSchema GetSchema()
    {
        return null;
    }
    public void ReadXml(XmlReader reader)
    {
        // A missing id makes int.Parse throw, and a missing position or rotate passes null to
        // PaseVector3, which then fails. A missing name or containername just leaves null.
        EquipmentId = int.Parse(reader.GetAttribute("id"));
        EffectName = reader.GetAttribute("name"); 
        ContainerName = reader.GetAttribute("containername");
        localPosition = PaseVector3(reader.GetAttribute("position"));
        localAngle = PaseVector3(reader.GetAttribute("rotate"));
    }
    public void WriteXml(XmlWriter writer)
    {
        // A null EffectName or ContainerName throws at ToString. Vectors are written as x,y,z, so
        // rotation (90,0,0) becomes "90,0,0".
        writer.WriteAttributeString("id", EquipmentId.ToString());
        writer.WriteAttributeString("name", EffectName.ToString());
        writer.WriteAttributeString("containername", ContainerName.ToString());
        // Values are written with the invariant culture, so PaseVector3 can read them back on any
        // system.
        writer.WriteAttributeString("position", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", LocalPosition.x, LocalPosition.y, LocalPosition.z));
        writer.WriteAttributeString("rotate", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", LocalAngle.x, LocalAngle.y, LocalAngle.z));
    }

    private Vector3 PaseVector3(string text)
    {
        // Needs at least three comma-separated parts: "90,0,0" gives (90,0,0), fewer parts throw
        // IndexOutOfRangeException, and extra parts are ignored.
        string[] ss = text.Split(',');
        Vector3 zeroVector = new Vector3(float.Parse(ss[0], CultureInfo.InvariantCulture), float.Parse(ss[1], CultureInfo.InvariantCulture), float.Parse(ss[2], CultureInfo.InvariantCulture));
        return zeroVector;
    }

}
