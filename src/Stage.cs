using System.Xml.Serialization;
using System.IO;

/// <summary>
/// One puzzle stage; cubes holds rows of {type name, x, y, z}.
/// </summary>
public class Stage {
	public string stageId;
	public string stageName;
	public int minSteps;
	public string nextStageId;
	public string[][] cubes;

	// The designer's first run has nothing saved yet: an empty string gives an empty stage.
	public static Stage ToStage( string xml){
		if( xml.Length == 0){
			Stage stage = new Stage();
			stage.cubes = new string[0][];
			return stage;
		}
		XmlSerializer s = new XmlSerializer( typeof( Stage));
		return (Stage)s.Deserialize( new StringReader( xml));
	}

	public static string ToString( Stage stage){
		XmlSerializer s = new XmlSerializer( typeof( Stage));
		StringWriter writer = new UTFStringWriter();
		s.Serialize( writer, stage);
		return writer.ToString();
	}
}
