/*
 * Converts sets of cubes to and from XML, and stage lists to and from XML. Saving turns each cube
 * into a row of its type name and rounded local x, y and z, then serializes the rows as a
 * string[][]. Loading deserializes the rows, or takes rows already parsed, and hands them to
 * Create on a throwaway helper object. Create rebuilds the holder's contents from the rows. The
 * helper is destroyed afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;  
using System.IO;

public class CubeleIO : MonoBehaviour {
	// CubeleCubes to String[][]
	public static string[][] CubeleCubeToArray(List<CubeleCube> ccs) {
		List<string[]> arr = new List<string[]>();
		foreach (CubeleCube ccube in ccs) {
			// Each row is [type name, x, y, z]; Create reads the fields in the same order.
			string[] s = new string[4];
			arr.Add(s);
			
			Vector3 vec = ccube.transform.localPosition;
			
			s[0] = ccube.CubeType.ToString();
			// Rounding keeps the text integral so that int.Parse in Create accepts it; for
			// example, 2.9999 is written as "3".
			s[1] = "" + Mathf.Round(vec.x);
			s[2] = "" + Mathf.Round(vec.y);
			s[3] = "" + Mathf.Round(vec.z);
		}
		return arr.ToArray();
	}
	
	// CubeleCubes to XML
	public static string CubeleCubesToString(List<CubeleCube> ccs) {
		string[][] arr = CubeleCubeToArray(ccs);
		XmlSerializer s = new XmlSerializer(typeof(string[][]));
		StringWriter writer = new UTFStringWriter();
		s.Serialize(writer, arr);
		return writer.ToString();
	}	

	// XML to create CubeleCubes
	public static void StringToCubeleCubes(string xml, CubeleCube prefab, CubeleCubeHolder holder) {
		XmlSerializer s = new XmlSerializer(typeof(string[][]));
		StringReader reader = new StringReader(xml);
		string[][] arr = (string[][])s.Deserialize(reader);
		// The helper object is destroyed once the cubes are made.
		GameObject go = new GameObject();
		// Create is an instance method, so a temporary component is added to host the call.
		CubeleIO cio = go.AddComponent<CubeleIO>();
		cio.Create(arr, prefab, holder);
		Destroy(go);
	}
	
	// CubeleCubes from WWW
	public static void StringToCubeleCubes(string[][] data, CubeleCube prefab, CubeleCubeHolder holder) {
		GameObject go = new GameObject();
		CubeleIO cio = go.AddComponent<CubeleIO>();
		cio.Create(data, prefab, holder);
		Destroy(go);
	}

	public void Create(string[][] data, CubeleCube prefab, CubeleCubeHolder holder) {
		// The holder's rotation is set to identity while cubes are added and is restored after the
		// loop.
		Quaternion q = holder.transform.rotation;
		holder.transform.rotation = Quaternion.identity;

		// Existing cubes are cleared first, so loading replaces the design rather than merging
		// with it.
		holder.Clear();
		foreach (string[] ss in data) {
			
			// int.Parse throws on text such as "1.5", so rows must hold whole numbers like those
			// CubeleCubeToArray writes.
			Vector3 pos = new Vector3(int.Parse(ss[1]), int.Parse(ss[2]), int.Parse(ss[3]));
			
			CubeleCube cube = (CubeleCube) Instantiate(prefab, Vector3.zero, Quaternion.identity);
			cube.transform.localPosition = pos;
			// Enum.Parse throws if the first field is not a name in CubeleCube.Type.
			cube.CubeType = (CubeleCube.Type) Enum.Parse(typeof(CubeleCube.Type), ss[0]);
			
			holder.AddCube(cube);
		}
		holder.transform.rotation = q;
	}
	
	// Serialize XML to StageList
	public static StageList XMLToStageList(string xml) {
		XmlSerializer s = new XmlSerializer(typeof(StageList));
		StringReader reader = new StringReader(xml);
		return (StageList) s.Deserialize(reader);
	}
	
	// Serialize StageList to XML
	public static string StageListToXML(StageList sl) {
		XmlSerializer s = new XmlSerializer(typeof(StageList));
		StringWriter writer = new UTFStringWriter();
		s.Serialize(writer, sl);
		return writer.ToString();
	}
}
