/*
 * Collects this object's child transforms as a path, draws it with iTween gizmos in the editor,
 * and can write the point positions to a text file. Setting isOutput in the inspector triggers one
 * write on the next Update. The flag then clears itself, so each request produces exactly one
 * write.
 */
using UnityEngine;
using System.Globalization;
using System.IO;
using System.Text;

[ExecuteInEditMode]

public class DrawLine_Itween : MonoBehaviour {

    public Transform[] points;

    public float tangentLengths = 5f;

    public bool isOutput;

    // Use this for initialization
    void Start() {
        points = new Transform[this.transform.childCount];

        for (int i = 0; i < this.transform.childCount; ++i) {
            points[i] = this.transform.GetChild(i);
        }
    }

    void SetRoute()
    {
    }

    // Update is called once per frame
    void Update() {

        if (isOutput) {

            OutputPoints();

            isOutput = false;
        }
    }
	
	/// <summary>
	/// 输出点到文件
	/// </summary>
	private void OutputPoints()
	{
		// Format is "count:N:" followed by "x,y,z;" per point, with floats in invariant-culture
		// formatting.
		if (points!=null && points.Length>0) {

		    string str=string.Empty;

			str += "count:" + points.Length+":";

			for (int i=0;i<points.Length;i++) {
				// For example, two points at the origin and at (1,2,3) produce
				// "count:2:0,0,0;1,2,3;".
				str+=	string.Format(CultureInfo.InvariantCulture, "{0},{1},{2};", points[i].position.x, points[i].position.y, points[i].position.z);
			}

			Write(str);
		}
    }


	
    void OnDrawGizmos()
    {
        // Draws nothing with fewer than three points. Otherwise it draws a yellow line and a red
        // iTween path through the same points.
        if (points.Length < 3) return;

        iTween.DrawLine(points, Color.yellow);
		iTween.DrawPath (points, Color.red);
    }

	public void  Write(string writeStream)
	{

		//得到目标文件流
		FileStream writefile = new FileStream("E:\\ak.txt", FileMode.Create);
		
		//将编写内容转换为字符数组   
		byte[] data = Encoding.Default.GetBytes(writeStream);

		//再将字节数组中的数据写入文件    
		writefile.Write(data, 0, data.Length); 
		writefile.Flush();
		writefile.Close();
	}





}
