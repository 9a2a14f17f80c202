/*
 * Keeps per-level scores in Resources/Xml/Level.xml under Application.dataPath, as a LevelData
 * root whose children are named Level plus an ID, each holding an ID element and a Score.
 * CreatNewXML or xmlWriter seed the file with level 1 and score 0 only when it is absent;
 * AddNewElement appends a level only when the file exists. RewriteXml and ReadXml load the whole
 * file, find the level child by name, then save or parse its Score. Every method rebuilds the path
 * itself and shares no state.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class XMLFileManager : MonoBehaviour
{
    //创建一份XML文件
    public static void CreatNewXML()
    {
        XmlDocument newXmlDoc = new XmlDocument();

        //创建文件流去读取本地存储文件
        FileInfo xmlFile = new FileInfo(Application.dataPath + "/Resources/Xml/Level.xml");
        // Returning when the file exists keeps saved scores from being replaced by the seed.
        if (xmlFile.Exists) return;

        //创建根节点
        XmlElement root1 = newXmlDoc.CreateElement("LevelData");
        newXmlDoc.AppendChild(root1);

        //创建二级节点
        XmlElement secondNode1 = newXmlDoc.CreateElement("Level1");
        // The seed names the ID child Level, while xmlWriter and AddNewElement write LevelID;
        // lookups match only on Score, so either shape is read.
        XmlElement xmlLevel1 = newXmlDoc.CreateElement("Level");
        xmlLevel1.InnerText = "1";
        secondNode1.AppendChild(xmlLevel1);
        XmlElement xmlScore1 = newXmlDoc.CreateElement("Score");
        xmlScore1.InnerText = "0";
        secondNode1.AppendChild(xmlScore1);
        root1.AppendChild(secondNode1);
        

        //Level.xml保存在Assets/Resources/Xml/文件夹下
        newXmlDoc.Save(Application.dataPath + "/Resources/Xml/Level.xml");
    }

    // 当XML文件不存在的时候再创建新的
    public static void xmlWriter()
    {
        FileInfo xmlFile = new FileInfo(Application.dataPath + "/Resources/Xml/Level.xml");
        if (xmlFile.Exists) return;

        //创建文件
        XmlTextWriter xmlWrite = new XmlTextWriter(Application.dataPath + "/Resources/Xml/Level.xml", null);

        //xml格式设置
        xmlWrite.Formatting = Formatting.Indented;
        //开始写入
        xmlWrite.WriteStartDocument();

        //根节点
        xmlWrite.WriteStartElement("LevelData");

        //节点数据
        xmlWrite.WriteStartElement("Level1");
        xmlWrite.WriteStartElement("LevelID");
        xmlWrite.WriteString("1");
        xmlWrite.WriteEndElement();
        xmlWrite.WriteStartElement("Score");
        xmlWrite.WriteString("0");
        xmlWrite.WriteEndElement();
        // LevelData is still open at this point; Close, called next, completes any open elements
        // before the file is written out.
        xmlWrite.WriteEndElement();
        
        //完成文档
        xmlWrite.Close();
    }

    public static void AddNewElement(string _LevelID, string _Score)
    {
        FileInfo xmlFile = new FileInfo(Application.dataPath + "/Resources/Xml/Level.xml");
        // Unlike the seeding methods, this needs the file to exist already and does nothing
        // otherwise.
        if (!xmlFile.Exists) return;

        XmlDocument doc = new XmlDocument();//创建XML文档对象
        // A null resolver keeps Load from fetching external resources such as a DTD.
        doc.XmlResolver = null;
        doc.Load(Application.dataPath + "/Resources/Xml/Level.xml");//加载XML
        XmlNode root3 = doc.SelectSingleNode("LevelData");//选中根节点

        // The element name comes from the ID: ID "3" gives Level3. Existing children are not
        // checked, so repeating an ID adds a second node with the same name.
        XmlNode node3 = doc.CreateElement("Level" + _LevelID);//创建新元素,带参数
        XmlElement element3 = doc.CreateElement("LevelID");
        element3.InnerText = _LevelID;
        node3.AppendChild(element3);
        XmlElement element4 = doc.CreateElement("Score");
        element4.InnerText = _Score;
        node3.AppendChild(element4);
        root3.AppendChild(node3);//把新元素添加进指定元素中

        doc.Save(Application.dataPath + "/Resources/Xml/Level.xml");//保存
    }

    //修改指定元素节点的内容
    public static void RewriteXml(string LevelID, string Score)
    { 
        XmlDocument doc = new XmlDocument();//创建XML文档对象
        doc.XmlResolver = null;
        doc.Load(Application.dataPath + "/Resources/Xml/Level.xml");//加载XML
        XmlNodeList nodelist1 = doc.SelectSingleNode("LevelData").ChildNodes;
        foreach(XmlNode node in nodelist1)
        {
            XmlElement element = (XmlElement)node;
            // Every child with a matching name is updated, so duplicates from AddNewElement all
            // get the new score; with no match the file is saved back unchanged.
            if (element.LocalName == "Level"+LevelID)//找到对应关卡节点并修改
            {
                XmlNodeList nodelist2 = element.ChildNodes;
                foreach (XmlNode node1 in nodelist2)
                {
                    XmlElement element1 = (XmlElement)node1;
                    if (element1.Name == "Score")
                    {
                        element1.InnerText = Score;
                    }
                }
                
            }
        }
        doc.Save(Application.dataPath + "/Resources/Xml/Level.xml");
    }

    //读取
    public static int ReadXml(string LevelID)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(Application.dataPath + "/Resources/Xml/Level.xml");
        XmlNodeList nodelist1 = doc.SelectSingleNode("LevelData").ChildNodes;
        foreach (XmlNode node in nodelist1)
        {
            XmlElement element = (XmlElement)node;
            if (element.LocalName == "Level"+LevelID)//找到对应关卡节点
            {
                XmlNodeList nodelist2 = element.ChildNodes;
                foreach (XmlNode node1 in nodelist2)
                {
                    XmlElement element1 = (XmlElement)node1;
                    if (element1.Name == "Score")
                    {
                        // Returns the first matching Score; int.Parse throws if its text is not an
                        // integer.
                        return int.Parse(element1.InnerText);
                    }
                }
            }
        }
        // -1 means no Level child had that name, or the match had no Score child.
        return -1;
    }
}
