/*
 * Checks XMLFileManager's record file Level.xml under Application.dataPath, which Game.Reset
 * points at a new save folder. Adding a record before the file exists writes nothing. After
 * CreatNewXML, id 1 reads 0 and missing ids read -1.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RecordTests
{
    static string LevelXml => Path.Combine(Application.dataPath, "Resources", "Xml", "Level.xml");

    [Fact]
    public void RecordsAreCreatedAddedRewrittenAndRead()
    {
        Game.Reset();
        Directory.CreateDirectory(Path.GetDirectoryName(LevelXml));
        XMLFileManager.AddNewElement("2", "50");
        Assert.False(File.Exists(LevelXml));

        XMLFileManager.CreatNewXML();
        Assert.Equal(0, XMLFileManager.ReadXml("1"));
        XMLFileManager.AddNewElement("3", "120");
        XMLFileManager.RewriteXml("1", "75");
        // A second CreatNewXML keeps the existing records (75 and 120). After the file is deleted,
        // xmlWriter and AddNewElement rebuild it with level 1 at 0.
        XMLFileManager.CreatNewXML();
        XMLFileManager.xmlWriter();
        Assert.Equal((75, 120, -1, -1), (XMLFileManager.ReadXml("1"), XMLFileManager.ReadXml("3"), XMLFileManager.ReadXml("2"), XMLFileManager.ReadXml("31")));
        XMLFileManager.RewriteXml("3", "200");
        Assert.Equal((75, 200), (XMLFileManager.ReadXml("1"), XMLFileManager.ReadXml("3")));

        File.Delete(LevelXml);
        XMLFileManager.xmlWriter();
        XMLFileManager.AddNewElement("2", "40");
        Assert.Equal((0, 40), (XMLFileManager.ReadXml("1"), XMLFileManager.ReadXml("2")));
    }
}
